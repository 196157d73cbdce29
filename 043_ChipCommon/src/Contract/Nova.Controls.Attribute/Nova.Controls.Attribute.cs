// OEFileCreator names the namespaces Nova.Controls and Nova.Controls.Attribute but uses none of
// their types; declaring the namespace lets its usings resolve.
namespace Nova.Controls.Attribute
{
}
