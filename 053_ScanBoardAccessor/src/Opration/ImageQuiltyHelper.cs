/*
 * Turns image-quality settings stored on a receiver card into typed collections. Entries may
 * already hold the target types, or hold values whose ToString text is JSON, which is then
 * deserialized. Both methods handle either form, and both return null when the card's source
 * collection is null.
 */
using Common.ImageQuality.CommonData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScanBoardAccessor.Opration
{
  public  class ImageQuiltyHelper
    {
        public static Dictionary<CollectModelParent, ImageEngineCollectInfo> GetConfigByJson(Nova.DMLayer.Object.ScanBoard.ReceiverCard card)
        {
            if (card?.ChipListImageQuality == null)
                return null;
            Dictionary<CollectModelParent, ImageEngineCollectInfo> target = new Dictionary<CollectModelParent, ImageEngineCollectInfo>();
            foreach (var item in card.ChipListImageQuality)
            {
                CollectModelParent col = null;
                ImageEngineCollectInfo info = null;
                // Key and value are checked separately, so an entry may mix a typed key with a
                // JSON value; a key equal to an earlier one replaces its value.
                if(!(item.Key  is CollectModelParent))
                {
                    col = Commom.Helper.JsonHelper.FromJson<CollectModelParent>(item.Key.ToString());
                }
                else col = (CollectModelParent)item.Key;

                if (!(item.Value is ImageEngineCollectInfo))
                {
                    info = Commom.Helper.JsonHelper.FromJson<ImageEngineCollectInfo>(item.Value.ToString());
                }
                else info = (ImageEngineCollectInfo)item.Value;

                target[col] = info;
            }
            return target;
        }
     /// <summary>
     /// 获取config
     /// </summary>
        public static List<Tuple<string, ModelCommonParam>> GetModelCommonParams(Nova.DMLayer.Object.ScanBoard.ReceiverCard card, ref List<Tuple<string, ModelCommonParam>> modelParams)
        {
            if (card.ModelCommonParams == null)
                return null;
            // Only the first element's type decides the branch for the whole collection. Results
            // are appended to the caller's modelParams, which must already exist, and that same
            // list is returned.
            if (card.ModelCommonParams != null&& card.ModelCommonParams.Count() > 0 && card.ModelCommonParams.FirstOrDefault().GetType() != typeof(Tuple<string, ModelCommonParam>))
            {
                foreach (var item in card.ModelCommonParams)
                {
                    modelParams.Add(JsonConvert.DeserializeObject<Tuple<string, ModelCommonParam>>(item.ToString()));
                }
            }
            else
            {
                foreach (var item in card.ModelCommonParams)
                {
                    modelParams.Add(item as Tuple<string, ModelCommonParam>);
                }
            }
            return modelParams;
        }
    }
}
