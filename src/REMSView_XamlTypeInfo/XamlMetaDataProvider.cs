using Microsoft.UI.Xaml.Markup;

namespace REMSView.REMSView_XamlTypeInfo
{
    /// <summary>
    /// XAML type metadata for this assembly. The app declares no XAML types of its own, so every
    /// lookup finds nothing.
    /// </summary>
    public sealed class XamlMetaDataProvider : IXamlMetadataProvider
    {
        public IXamlType? GetXamlType(Type type) => null;

        public IXamlType? GetXamlType(string fullName) => null;

        public XmlnsDefinition[] GetXmlnsDefinitions() => Array.Empty<XmlnsDefinition>();
    }
}
