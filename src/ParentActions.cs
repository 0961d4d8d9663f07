/*
 * Base of the actions whose designer ticks some of a fixed list of options. OPTIONS() names the
 * options and OptionsInfos() the fields each one uses; an option may have sub-options instead of
 * fields. The ticked ones are kept by name in `choicedOptions`: an option as its name, a
 * sub-option as "option/sub-option" (which ticks its option too).
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;

public class ParentActions : FsmStateAction
{
    [Tooltip("Повторять каждый кадр")]
    public FsmBool everyFrame = new FsmBool();

    public string[] choicedOptions = new string[0];

    public class SubOptionsInfo
    {
        public string subOption;
        public string[] fields;

        public SubOptionsInfo(string subOption, string[] fields)
        {
            this.subOption = subOption;
            this.fields = fields;
        }
    }

    public class OptionInfo
    {
        public string option;
        public string[] fields;
        /// <summary>Опция может применяться каждый кадр.</summary>
        public bool everyFrame;
        public SubOptionsInfo[] subInfos;

        public OptionInfo(string option) : this(option, new string[0])
        {
        }

        public OptionInfo(string option, string[] fields, bool everyFrame = false)
        {
            this.option = option;
            this.fields = fields;
            this.everyFrame = everyFrame;
            subInfos = new SubOptionsInfo[0];
        }

        public OptionInfo(string option, SubOptionsInfo[] subInfos, bool everyFrame = false) : this(option)
        {
            this.subInfos = subInfos;
            this.everyFrame = everyFrame;
        }
    }

    public virtual string[] OPTIONS()
    {
        return new string[0];
    }

    public virtual Dictionary<string, OptionInfo> OptionsInfos()
    {
        return new Dictionary<string, OptionInfo>();
    }

    /// <summary>Позиции отмеченных опций в OPTIONS(), по порядку.</summary>
    public int[] GetChoicedIndexes()
    {
        string[] options = OPTIONS();
        return Enumerable.Range(0, options.Length)
            .Where(i => choicedOptions.Any(c => c == options[i] || c.StartsWith(options[i] + "/")))
            .ToArray();
    }

    /// <summary>Позиции отмеченных подопций опции в её subInfos, по порядку.</summary>
    public int[] GetChoicedSubOptions(int optionIndex)
    {
        string option = OPTIONS()[optionIndex];
        SubOptionsInfo[] subInfos = OptionsInfos()[option].subInfos;
        return Enumerable.Range(0, subInfos.Length)
            .Where(i => choicedOptions.Contains(option + "/" + subInfos[i].subOption))
            .ToArray();
    }
}
