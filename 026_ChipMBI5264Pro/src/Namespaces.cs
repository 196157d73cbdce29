// Namespaces the part's files name in a using line but take no type from.
namespace CommClass.Range { }
namespace DM.Helper_ScanBoard { }
namespace Nova.DMLayer.Common.ManagerUnits.Configures { }
namespace Nova.DMLayer.Common.TypeData { }
namespace Nova.DMLayer.LDParse { }
namespace Nova.DMLayer.Object.PersonalDefineData { }
namespace Nova.DMLayer.OperationObject.ReceiverCard { }
namespace Nova.PDLayer.Plugins.ChipCommon.Models { }
namespace Nova.PDLayer.Plugins.ChipCommon.UI { }
namespace Nova.PDLayer.Plugins.ChipCommonData { }
namespace Nova.PDLayer.Plugins.ChipCommonUI.CommonUI { }
namespace Nova.SampleFrameWork.Common.Protocol { }
