/*
 * Линии схемы для свёртки цепи в CalculateCircuit. CLine - соединение от элемента StartId к
 * элементу EndId (ID элементов Element). CSerialLine - последовательная цепочка линий от StartLine
 * через AnotherLines к EndLine, CParallelLine - линии между одними и теми же точками. INFO
 * описывает линию со всеми вложенными, SIMPLE_NAME - её короткое имя для лога.
 */
using System.Collections.Generic;
using System.Text;

namespace CircuitLib
{
    public class CLine
    {
        public int StartId { get; set; }
        public int EndId { get; set; }

        public virtual string SIMPLE_NAME
        {
            get { return "L" + StartId + "-" + EndId; }
        }

        public virtual string INFO
        {
            get { return "LINE " + StartId + "-" + EndId; }
        }

        protected string JoinInfo(string title, IEnumerable<CLine> lines, string separator, string open, string close)
        {
            StringBuilder sb = new StringBuilder(title).Append(" ").Append(StartId).Append("-").Append(EndId).Append(" ").Append(open);
            bool first = true;
            foreach (CLine line in lines)
            {
                if (!first) sb.Append(separator);
                sb.Append(line.INFO);
                first = false;
            }
            return sb.Append(close).ToString();
        }
    }

    public class CSerialLine : CLine
    {
        public CSerialLine()
        {
            AnotherLines = new List<CLine>();
        }

        public CLine StartLine { get; set; }
        public CLine EndLine { get; set; }
        // Линии между StartLine и EndLine по порядку
        public List<CLine> AnotherLines { get; set; }

        List<CLine> Lines
        {
            get
            {
                List<CLine> lines = new List<CLine>();
                lines.Add(StartLine);
                lines.AddRange(AnotherLines);
                lines.Add(EndLine);
                return lines;
            }
        }

        public override string SIMPLE_NAME
        {
            get { return "S" + StartId + "-" + EndId; }
        }

        public override string INFO
        {
            get { return JoinInfo("SERIAL", Lines, ", ", "(", ")"); }
        }
    }

    public class CParallelLine : CLine
    {
        public CParallelLine()
        {
            Lines = new List<CLine>();
        }

        public List<CLine> Lines { get; private set; }

        public void AddLines(List<CLine> lines)
        {
            Lines.AddRange(lines);
        }

        public override string SIMPLE_NAME
        {
            get { return "P" + StartId + "-" + EndId; }
        }

        public override string INFO
        {
            get { return JoinInfo("PARALLEL", Lines, " | ", "[", "]"); }
        }
    }
}
