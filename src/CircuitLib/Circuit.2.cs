using System;
using System.Collections.Generic;
using UnityEngine;

namespace CircuitLib
{
    public class Circuit
    {
        private Element start;
        private Stack<Element> multiOutElements;
        private Stack<Element> multiInputElements;


        public Circuit(Element _start)
        {
            start = _start;
            multiOutElements = new Stack<Element>();
            multiInputElements = new Stack<Element>();

            Analize();
        }

        private void Analize()
        {
            StackableParse();
        }

        private void StackableParse()
        {
            StackableParserElm(start,new List<Element>());
        }

        private void StackableParserElm(Element elm, List<Element> passed)
        {
            if(passed.Contains(elm)) return;

            int outPutConnectionsCount = elm.OutputConnections.Count;
            if(outPutConnectionsCount > 0)
            {
                if(outPutConnectionsCount == 1)
                {                    
                    Element outElm = elm.OutputConnections[0];

                    int sOutputCount = outElm.InputConnections.Count;
                    if(sOutputCount == 1)
                    {
                    }
                }
            }
            else
            {
                return;
            }

        }

        private void PrintCircuitInfo()
        {
            if(IsReformed())
            {

            }
            else
            {
                Debug.Log("CIRCUIT IS NOIT REFORMED");
            }
        }

        private bool IsReformed()
        {
            return false;
        }

        private bool CheckSerials()
        {
            while (CheckSerialElm(start,new List<Element>()));
            return false;
        }

        private bool CheckParallels()
        {
            
            CheckParallelElm(start);
            return false;
        }

        private bool CheckParallelElm(Element elm)
        {
            return false;
        }

        private bool CheckSerialElm(Element elm,List<Element> passed)
        {
            if(passed.Contains(elm))
            {
                return false;
            }
            passed.Add(elm);

            if (elm.OutputConnections.Count == 1 && !(elm is Battery))
            {
                Element outE = elm.OutputConnections[0];

                if (outE.InputConnections.Count == 1)
                {
                    Serial serial = new Serial() { Start = elm, End = outE };

                    serial.InputConnections = elm.InputConnections;
                    serial.OutputConnections = outE.OutputConnections;

                    Element[] inArr = elm.InputConnections.ToArray();
                    foreach (Element inE in inArr)
                    {
                        inE.DisConnect(elm);
                        inE.Connect(Element.Cleat.Second, serial, Element.Cleat.First);
                    }

                    Element[] outArr = outE.OutputConnections.ToArray();
                    foreach (Element outEl in outArr)
                    {
                        outE.DisConnect(outEl);
                        serial.Connect(Element.Cleat.Second, outEl, Element.Cleat.First);
                    }
                    return true;
                }
                return false;
            }
            else
            {
                foreach (Element e in elm.OutputConnections)
                {
                    bool need = CheckSerialElm(e,passed);
                    if(need) return need;
                }
            }
            return false;
        }
		
    }
}
