using Newtonsoft.Json;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The chip mode and frame rate an image-quality collection belongs to. It is the key of the
    /// card's results (ReceiverCard.ChipListImageQuality): saved as JSON a key is its text, so its
    /// text is its JSON, which reads back into the key.
    /// </summary>
    public class CollectModelParent
    {
        public string ModeName { get; set; }

        public float CollectHz { get; set; }

        /// <summary>Whether the collection's result is complete (null: none, or one running).</summary>
        public virtual bool? IsComplete { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
