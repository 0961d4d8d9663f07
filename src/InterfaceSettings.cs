/*
 * Stores interface options as a persisted settings singleton: on/off flags, two of which
 * MarkerObjectFirstShowAnimation reads when marker content appears, plus a theme and a language
 * chosen from a static list. Its apply step calls setInterface and requests no restart.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InterfaceSettings : BaseSettings <InterfaceSettings > 
{
    public enum ThemeType
    {
        ThemeOne,
        ThemeTwo,
        ThemeThree,
    }


    //=====================================


    public CheckableValue<bool> ShowAssistant = new CheckableValue<bool>(false);

    public CheckableValue<bool> ShowEffectOnMarkerAppearance = new CheckableValue<bool>(false);

    public CheckableValue<bool> ShowAnimationOnMarkerAppearance = new CheckableValue<bool>(false);

    public CheckableValue<bool> CalculateScore = new CheckableValue<bool>(false);

    public CheckableValue<bool> ShowDemoControls = new CheckableValue<bool>(true);

    public EnumValue<ThemeType> Theme = new EnumValue<ThemeType>(typeof(ThemeType), ThemeType.ThemeOne);

    static List<string> supportLanguages = new List<string>(){ "RUS", "UKR", "ENG"};
    public static List<string> SupportLanguages
    {
        get { return supportLanguages; }
        set { supportLanguages = value; }
    }

    /// <summary>
    /// The static list object itself is handed to Language, so entries added to it widen what
    /// Language accepts, but assigning SupportLanguages a new list does not. The default is the
    /// list's first entry.
    /// </summary>
    public SetOfValues<string> Language = new SetOfValues<string>(SupportLanguages, SupportLanguages[0]);

    



    private InterfaceSettings(): base()
    {
        fileName = "InterfaceSettings";
    }

    protected override ApplyType apply()
    {
        
        setInterface();

        return ApplyType.Nothing;
    }


    void setInterface()
    {

    }


}
