/*
 * Sets the static delegate fields of a type, found by token, to delegates over methods resolved in
 * this assembly's manifest module; the static constructor stores that module, which BindFields
 * needs.
 */
namespace DelegateBinding {
    internal class DelegateLoader {
        
        internal delegate void ObjectHandler(object o);
        
        internal static System.Reflection.Module module;
        
        internal static void BindFields(int typeToken) {
            System.Type delegateType = module.ResolveType((33554432 + typeToken));
            System.Reflection.MethodInfo method;
            foreach (System.Reflection.FieldInfo field in delegateType.GetFields()) {
                // Each field's own metadata token plus a fixed offset gives its method, so every
                // field needs a matching method or resolving throws.
                method = ((System.Reflection.MethodInfo)(module.ResolveMethod((field.MetadataToken + 100663296))));
                field.SetValue(null, ((System.MulticastDelegate)(System.Delegate.CreateDelegate(delegateType, method))));
            }
        }
        
        public DelegateLoader() {
            yP6NLqZUxhKcyfpkPa.y4eT1HarLxkdD5mlmv.rj9yk5lzDhi9Q();
        }
        
        static DelegateLoader() {
            yP6NLqZUxhKcyfpkPa.y4eT1HarLxkdD5mlmv.rj9yk5lzDhi9Q();
            module = typeof(DelegateLoader).Assembly.ManifestModule;
        }
    }
}
