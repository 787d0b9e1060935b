// Namespaces the module's files import and take nothing from.
namespace CommonControlObject { }
namespace GetPulicDataTable { }
namespace Workflow.UILogic { }
namespace Csla { }
namespace System.Workflow.ComponentModel.Compiler { }
namespace System.Workflow.ComponentModel.Serialization { }
namespace System.Workflow.Runtime.Tracking { }
namespace System.Workflow.Activities.Rules { }
namespace CommonControl { }
namespace PurchaseApplyObject.ReflectionClass { }
