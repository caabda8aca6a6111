/*
 * Declares delegate types for untyped object handling: creating an instance, adding to a
 * collection or dictionary, boxing, building from a string, and getting or setting a value.
 */
#pragma warning disable 1591

namespace REMSView.REMSView_XamlTypeInfo
{
    internal delegate object Activator();
    internal delegate void AddToCollection(object instance, object item);
    internal delegate void AddToDictionary(object instance, object key, object item);
    internal delegate object BoxInstanceMethod(object instance);
    internal delegate object CreateFromStringMethod(string args);
    internal delegate object Getter(object instance);
    internal delegate void Setter(object instance, object value);
}
