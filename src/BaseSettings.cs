/*
 * Provides the load, save, default and apply logic shared by the settings classes, each of which
 * passes itself as T so Instance resolves to its Singleton. Values live in public CheckableValue
 * fields. Save writes the object as JSON to persistentDataPath/Settings/<fileName>.json, Load
 * replaces the singleton with the parsed file or falls back to defaults, and Apply saves before
 * asking the subclass to apply. Each subclass sets fileName in its constructor so it gets its own
 * file.
 */
using UnityEngine;
using System.Reflection;
using System.Xml.Serialization;
using System;
using System.IO;
using Newtonsoft.Json;


public class BaseSettings<T> where T : class
{
    public static T Instance
    {
        get { return Singleton<T>.Instance; }
        set { Singleton<T>.Instance = value; }
    }

    [SerializeField]
    protected bool needRestartScene = false;
    [SerializeField]
    protected bool needRestartApp = false;
    protected string fileName = "def";

    /// <summary>
    /// Saves first, so the file holds the new values even when a restart is returned instead of
    /// calling apply. The app restart flag is checked before the scene one.
    /// </summary>
    public ApplyType Apply(){

        Save();

        if (needRestartApp)
        {
            return ApplyType.RestartApplication;
        }

        if (needRestartScene)
        {
            return ApplyType.RestartScene;
        }

       return apply();
    }

    public ApplyType Reset()
    {
        Load();
        // Load may swap the singleton for a newly parsed object, so apply is called on Instance
        // rather than on this.
        return (Instance as BaseSettings<T>).apply();
    }

    public ApplyType Default()
    {
        LoadDefault();
        return Apply();
    }


    protected virtual ApplyType apply()
    {
        return ApplyType.Nothing;
    }


    public void Load()
    {
        string file = Application.persistentDataPath + "/Settings/" + fileName + ".json";
        if (System.IO.File.Exists(file))
        {
            string str = System.IO.File.ReadAllText(file);
            // Replaces the whole singleton; references held elsewhere to the previous instance
            // keep pointing at it.
            Singleton<T>.Instance = JsonConvert.DeserializeObject<T>(str);

            Debug.Log("Load JSON; string = " + str);
        }
        else
        {
            LoadDefault();
        }
    }

    public void LoadDefault()
    {
        Type fullType = typeof(T);

        FieldInfo[] fieldsInfo = fullType.GetFields();

        foreach (FieldInfo info in fieldsInfo)
        {

            // Matches any field whose type is or derives from CheckableValue<>. MinMaxValue<float>
            // passes because its base is CheckableValue<float>.
            if (IsSubclassOfRawGeneric(typeof(CheckableValue<>), info.FieldType))
            {
                Type genericType = typeof(CheckableValue<>);
                // Uses the field type's own generic arguments, so MinMaxValue<float> yields
                // CheckableValue<float>. SetValueToDefault then runs on the field's object in
                // Instance and fires its OnValueChange when accepted.
                Type t = genericType.MakeGenericType(info.FieldType.GetGenericArguments());

                MethodInfo method = t.GetMethod("SetValueToDefault");
                method.Invoke (info.GetValue(Instance), null);
            }
        }
    }


    public bool IsSubclassOfRawGeneric(Type generic, Type toCheck)
    {
        // Walks up the base chain comparing open generic definitions, and stops at object or a
        // null base.
        while (toCheck != null && toCheck != typeof(object))
        {
            var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
            if (generic == cur)
                return true;
            toCheck = toCheck.BaseType;
        }
        return false;
    }


    public void Save()
    {

        if (!(Directory.Exists(Application.persistentDataPath + "/Settings/")))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Settings/");
        }


        string file = Application.persistentDataPath + "/Settings/" + fileName + ".json";
        // Serializes this object, not Instance.
        string str = JsonConvert.SerializeObject(this);

        System.IO.File.WriteAllText(file, str);

        Debug.Log("Save JSON; string = " + str);
    }
}
