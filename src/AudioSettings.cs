/*
 * Stores four volume levels, each limited to 0..1 with default 1, as a persisted settings
 * singleton whose apply step calls setAudio and returns ApplyType.Nothing.
 */
using UnityEngine;

[System.Serializable]
public class AudioSettings : BaseSettings<AudioSettings>
{
    //=====================================

    
    public MinMaxValue<float> CommomLevel = new MinMaxValue<float>(0f, 1f, 1f);
    

    public MinMaxValue<float> MusicLevel = new MinMaxValue<float>(0f, 1f, 1f);
    

    public MinMaxValue<float> EffectLevel = new MinMaxValue<float>(0f, 1f, 1f);
    

    public MinMaxValue<float> VoiceLevel = new MinMaxValue<float>(0f, 1f, 1f);
    


    


    //=====================================
    private AudioSettings()
    {
        fileName = "AudioSettings";
    }

    /// <summary>
    /// Reached from Apply only when neither restart flag is set, and always from Reset.
    /// </summary>
    protected override ApplyType apply()
    {
        setAudio();

        return ApplyType.Nothing;
    }

    private void setAudio()
    {

    }
}
