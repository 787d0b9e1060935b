// Namespaces the module's files import and take nothing from.
namespace CommonControlObject { }
