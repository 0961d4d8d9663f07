/*
 * Lazily creates one shared instance of T through T's non-public parameterless constructor, the
 * private one each settings class declares. The setter lets Load swap in a deserialized object.
 */
using System;
using System.Reflection;


public class Singleton<T> where T: class
{
    private static T _instance;


    protected Singleton()
    {

    }

    private static T CreateInstance()
    {
        ConstructorInfo ci = typeof(T).GetConstructor(
            BindingFlags.NonPublic | BindingFlags.Instance,
            null, new Type[0], new ParameterModifier[0]);

        return (T)ci.Invoke(null);
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = CreateInstance();
            }
            return _instance;
        }

        set 
        { 
            _instance = value ;
        }
    }
}
