/*
 * Extension methods that look up public or non-public instance properties and fields by name
 * through reflection on an object's runtime type, and return their values boxed as object.
 */
using System.Linq;
using System.Reflection;
using System;
public static class ReflectionExtension{
    public static bool HasProperty(this Type type, string name ){
        // Only public instance properties count, so this can return false for a non-public
        // property that GetPropertyValue still reads by default.
        return type.GetProperties(BindingFlags.Instance |BindingFlags.Public).Any(p => p.Name == name);            
    }

    public static bool HasProperty( this object o, string name ){
        return o.GetType().HasProperty(name);
    }


    public static object GetPropertyValue(this object o, string name, bool includeNonPublic = true ){
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
        if(includeNonPublic){
            flags |= BindingFlags.NonPublic;   
        }
        // If no property matches, GetProperty returns null and this call throws.
        return o.GetType().GetProperty(name, flags).GetValue(o,null);   
    }
    public static object GetFieldValue(this object o, string name, bool includeNonPublic = true){
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;        
        if(includeNonPublic){
            flags |= BindingFlags.NonPublic;   
        }      
        return o.GetType().GetField(name, flags).GetValue(o);   
    }

}
