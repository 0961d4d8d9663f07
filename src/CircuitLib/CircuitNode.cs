/*
 * Models circuit elements as nodes with two terminals, First and Second, each holding a list of
 * connected elements. InputCleat marks which terminal is the input; InputConnections and
 * OutputConnections map to the two lists from it, and both return null while it is None. Connect
 * links two elements on both sides, sets the target's input terminal and returns a CLine of their
 * IDs, while a static registry numbers every element as it is built. Parallel and Serial are
 * composite elements whose resistance and name come from their parts.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;


namespace CircuitLib
{
    public abstract class Element
    {
        public enum Cleat
        {
            First, Second, None
        }
        
		#region Elements
		static Dictionary<int,Element> allElements;
		#endregion
		
		#region Connections
		List<Element> firstCleatConnections;
        List<Element> secondCleatConnections;

        /// <summary>
        /// The ID is the registry's size before adding, so IDs follow creation order across all
        /// element types: the first element built gets 0, the next 1, and so on.
        /// </summary>
        public Element()
        {
            Resistance = 0;
            Voltage = 0;
            Amperage = 0;
            InputCleat = Cleat.None;

            firstCleatConnections = new List<Element>();
            secondCleatConnections = new List<Element>();

            int count = AllElements.Count;
            ID = count;
            AllElements.Add(ID, this);
        }

        public virtual float Resistance { get; set; }
        public virtual float Voltage { get; set; }
        public virtual float Amperage { get; set; }

        public Cleat InputCleat { get; set; }

        /// <summary>
        /// The getter hands out the live list, so callers that add or remove entries change the
        /// element's connections; the setter does nothing while InputCleat is None.
        /// </summary>
        public List<Element> InputConnections
        {
            get
            {
                switch (InputCleat)
                {
                    case Cleat.First:
                        {
                            return firstCleatConnections;
                        }
                    case Cleat.Second:
                        {
                            return secondCleatConnections;
                        }
                }
                return null;
            }
            set
            {
                switch (InputCleat)
                {
                    case Cleat.First:
                        {
                            firstCleatConnections = value;
                            break;
                        }
                    case Cleat.Second:
                        {
                            secondCleatConnections = value;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Output is always the terminal opposite the input: input First gives the Second list, and
        /// input Second gives the First list.
        /// </summary>
        public List<Element> OutputConnections
        {
            get
            {
                switch(InputCleat)
                {
                    case Cleat.First:
                    {
                        return secondCleatConnections;
                    }
                    case Cleat.Second:
                    {
                        return firstCleatConnections;
                    }
                }
                return null;
            }
            set
            {
                switch(InputCleat)
                {
                    case Cleat.First:
                    {
                        secondCleatConnections = value;
                        break;
                    }
                    case Cleat.Second:
                    {
                        firstCleatConnections = value;
                        break;
                    }
                }
            }
        }

        public virtual string Name { get; set; }

        public bool Passed { get; set; }
        #endregion


        public virtual string INFO
        {
            get
            {
                return Name + ": RESISTANCE + " + Resistance;
            }
        }

        public int ID { get; set; }

        static Dictionary<int,Element> AllElements
        {
            get
            {
                if(allElements == null)
                {
                    allElements = new Dictionary<int, Element>();
                }
                return allElements;
            }
            set
            {
                Element.allElements = value;
            }
        }

        public bool IsDefineInputCleat()
        {
            return InputCleat != Cleat.None;
        }

        /// <summary>
        /// Both lists are filled before SetCleatByInputElement, which finds this element in them;
        /// only the target's InputCleat changes. A terminal of None adds nothing on that side.
        /// </summary>
        public CLine Connect(Cleat targetCleat,Element element,Cleat elemCleat)
        {
            AddElementToConnection(targetCleat,element);
            element.AddElementToConnection(elemCleat,this);
            element.SetCleatByInputElement(this);

            return new CLine() { StartId = ID, EndId = element.ID };
        }

        /// <summary>
        /// Removes the pair from both terminals on both sides, so the caller need not know which
        /// terminal joined them; InputCleat is left as it was.
        /// </summary>
        public void DisConnect(Element element)
        {
            RemoveElementFromConnection(element);
            element.RemoveElementFromConnection(this);
        }

        private void AddElementToConnection(Cleat target , Element elem)
        {
            switch(target)
            {
                case Cleat.First:
                {
                    firstCleatConnections.Add(elem);
                    break;
                }
                case Cleat.Second:
                {
                    secondCleatConnections.Add(elem);
                    break;
                }
            }
        }

        private void RemoveElementFromConnection(Element elm)
        {
            if(firstCleatConnections.Contains(elm)) firstCleatConnections.Remove(elm);
            if(secondCleatConnections.Contains(elm)) secondCleatConnections.Remove(elm);
        }

        /// <summary>
        /// When inputElement is on both terminals the First terminal wins; when it is on neither,
        /// InputCleat is unchanged.
        /// </summary>
        public void SetCleatByInputElement(Element inputElement)
        {
            if(firstCleatConnections.Contains(inputElement))
            {
                InputCleat = Cleat.First;
            }
            else if(secondCleatConnections.Contains(inputElement))
            {
                InputCleat = Cleat.Second;
            }            
        }
       
    }

    public class Ammeter : Element
    {
		public Ammeter()
		{
		}
    }

    public class Battery : Element
    {
		#region Custom Variables
		public Battery()
		{
		}
		#endregion

		#region Outs
		/// <summary>
		/// The input terminal is set to the one opposite the chosen output, for example output
		/// Second gives InputCleat First.
		/// </summary>
		public void SetOutputCleat(Cleat cleat)
        {
            switch(cleat)
            {
                case Cleat.First:
                {
                    InputCleat = Cleat.Second;
                    break;
                }
                case Cleat.Second:
                {
                    InputCleat = Cleat.First;
                    break;
                }
            }
        }
		#endregion
    }

    public class Lamp : Element
    {
		public Lamp()
		{
		}
    }

    public class Resistor : Element
    {
		public Resistor()
		{
		}
    }

    public class Switcher : Element
    {
		public Switcher()
		{
		}
    }

    public class Voltmeter : Element
    {
		#region Custom variables
		public Voltmeter()
		{
		}
		#endregion
    }

    #region Коммутации_элементов
    public class Parallel : Element
    {
        public Parallel()
        {
            all = new List<Element>();
        }

        List<Element> all;

        /// <summary>
        /// Reciprocal of summed reciprocals: two 50 parts give 1 / (1/50 + 1/50) = 25. With no
        /// parts the sum is 0, and float division then yields infinity.
        /// </summary>
        public override float Resistance
        {
            get
            {
                float down = 0;

                foreach (Element e in all)
                {
                    down += 1 / e.Resistance;
                }

                return 1 / down;
            }
        }

        /// <summary>
        /// Each part name is followed by a colon, for example "R2:R3:".
        /// </summary>
        public override string Name
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (Element e in all)
                {
                    sb.Append(e.Name).Append(":");
                }
                return sb.ToString();
            }
        }
		
		public void AddElementToParallel(Element elm)
		{
			all.Add(elm);
		}
    }

    public class Serial : Element
    {
		public Serial()
		{
			
		}
        /// <summary>
        /// Series sum of the two parts, for example 50 + 50 = 100; Start and End must both be set
        /// before this is read.
        /// </summary>
        public override float Resistance
        {
            get
            {
                return Start.Resistance + End.Resistance;
            }
        }

        public override string Name
        {
            get
            {
                return Start.Name + "-" + End.Name;
            }
        }

        public Element Start { get; set; }
		
        public Element End { get; set; } 
    }
	
	#endregion
}
