/*
 * The models of the lab table's cells, as Table.Load reads them from the table XML. Every cell
 * knows its place (row I, column J). An input holds its typed standard value with the deviation
 * allowed around it, its initial value and the step of its up and down buttons; a list holds its
 * right text, the wrong ones and the one shown first; a label holds its text. Inputs and lists
 * also say whether they are checked as they change and which background colours show right and
 * wrong.
 */
namespace NewModelData
{
    public enum InputType
    {
        None,
        Integer,
        Float,
        String
    }

    public class Value<T>
    {
        public T mValue;

        public Value(T value)
        {
            mValue = value;
        }
    }

    public class ModelItemParent
    {
        public int I;
        public int J;
    }

    public class CheckedItem : ModelItemParent
    {
        public bool AutoCheck = true;
        public bool AutoCheckBackgroundChange = true;
        public string BackgroundColor = "#FFFFFF";
        public string ErrorBackgroundColor = "#FF8080";
    }

    public class Input<T> : CheckedItem
    {
        public Value<T> StandartValue;
        public Value<T> DeviationValue;
        public Value<T> InitValue;
        public Value<T> DeltaChangeValue;
    }

    public class List : CheckedItem
    {
        public Value<string> StandartValue;
        public Value<string>[] WrongValues;
        public Value<string> InitValue;
    }

    public class Label : ModelItemParent
    {
        public Value<string> DefaultValue;
    }
}
