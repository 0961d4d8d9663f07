/*
 * Reduces a circuit graph to nested series and parallel groups and logs the result.
 * CalculateCircuit works on CLine links, each running from one element ID to another: a link's
 * outputs are the links whose StartId equals its EndId, and its inputs are those whose EndId
 * equals its StartId. A recursive walk from Start rewrites the shared AllLines list in place,
 * turning chains into serial links and branches that leave a stacked fan-out link and meet again
 * into parallel links. Circuit does a similar series merge directly on Element objects, rewiring
 * their cleat connections around a new Serial.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace CircuitLib
{
    public class CalculateCircuit
    {
        public CLine Start { get; set; }
        public List<CLine> AllLines { get; set; }
		
		/// <summary>
		/// Links whose end fans out into several outputs, innermost on top; a parallel merge looks
		/// at the top one to find the branches that left it.
		/// </summary>
		Stack<CLine> multiOutCLine = new Stack<CLine>();
		bool wasChange;
		
		
		
		public void Analize()
		{
			PrintAllInfo();
			Debug.Log("-----------------------------------------------------------------");
			Check();
			Debug.Log("-----------------------------------------------------------------");
			PrintAllInfo();
		}
		
		void Check()
		{
			Check(Start,new List<CLine>());
		}
		
		/// <summary>
		/// Stops on a visited link, or when only one link is left. A link with no outputs is
		/// dropped. A link whose single successor has only it as input is merged in series. If its
		/// first output has several inputs, a parallel merge is tried. Otherwise the link is
		/// stacked as a fan-out and each branch is walked.
		/// </summary>
		void Check(CLine line, List<CLine> passed)
		{
			if(passed.Contains(line) || AllLines.Count ==1)
			{
				return;
			}
			else if(line != Start)
			{
				passed.Add(line);
			}
			
			List<CLine> output = GetOutput(line);
			
			if(output.Count > 0)
			{
				if(output.Count == 1 || GetInput(output[0]).Count > 1)
				{
					CLine outLine = output[0];
					List<CLine> inLine = GetInput(outLine);
					if(inLine.Count == 1)
					{
						CLine newLine = CreateSerial(line,outLine);
						// CreateSerial may return this same link, extended, when it is already a
						// CSerialLine; it was added to passed above, so removing it lets the
						// recursive call process it instead of returning at once.
						passed.Remove(newLine);
						
						Check(newLine,passed);
					}
					else
					{
						if(multiOutCLine.Count > 0)
						{
							CLine pLine = multiOutCLine.Peek();
							List<CLine> pLineOut = GetOutput(pLine);
							List<CLine> similarLines = new List<CLine>();
							
							// Keeps the inputs of outLine that also start where the stacked link
							// ends, that is, branches that leave and rejoin at the same pair of
							// points.
							foreach (CLine outputLine in inLine)
							{
								if(pLineOut.Contains(outputLine))
								{
									similarLines.Add(outputLine);
								}
							}
							
							if(similarLines.Count > 1)
							{
								CLine parallel = CreateParallel(pLine,outLine,similarLines);
								
								// All inputs of outLine were in the group, so this fan-out is
								// resolved and popped; if the parallel link is now the stacked
								// link's only output the two join in series, otherwise the stacked
								// link is walked again.
								if(similarLines.Count == inLine.Count)
								{
									multiOutCLine.Pop();
									int count = GetOutput(pLine).Count;
									if(count == 1)
									{
										CLine newLine = CreateSerial(pLine,parallel);
										passed.Remove(newLine);
										Check(newLine,passed);
									}
									else
									{
										passed.Remove(pLine);
										Check(pLine,passed);
									}
								}
								else
								{
									// Only some inputs came from the stacked link, so the walk
									// restarts with nothing visited from the bottom of the stack,
									// which is what LINQ Last returns on a Stack.
									passed.Clear();
									CLine notNeedLine = multiOutCLine.Last();
									Check(notNeedLine,passed);
								}
							}
						}
					}
				}
				else
				{
					// The output list is a copy made by FindAll, so merges made while walking one
					// branch do not disturb this loop.
					if(!multiOutCLine.Contains(line))
					{
						multiOutCLine.Push(line);
						foreach (CLine cLine in output)
						{
							Check(cLine,passed);
						}
					}
					else
					{
						// Meeting a stacked fan-out again means its loop was walked around; it is
						// popped and the walk restarts from it.
						CLine notNeedLine = multiOutCLine.Pop();
						passed.Clear();
						Check(notNeedLine,passed);
					}
				}
			}
			else
			{
				// Nothing starts at this link's end, so it cannot merge further and leaves
				// AllLines.
				AllLines.Remove(line);
			}
		}
		
		void ConvertCLinesToElement()
		{
			
		}
		
		#region Merge Lines
		CLine CreateParallel(CLine peek,CLine outLine,List<CLine> similarLines)
		{
			CParallelLine cParallel = new CParallelLine();
			cParallel.StartId = peek.EndId;
			cParallel.EndId = outLine.StartId;
			cParallel.AddLines(similarLines);
			
			foreach (CLine sLine in similarLines)
			{
				AllLines.Remove(sLine);
			}
			AllLines.Add(cParallel);
			wasChange = true;
			return cParallel;
		}
		
		/// <summary>
		/// A CSerialLine is extended in place: its old end moves into AnotherLines and outLine
		/// becomes the new end, so only outLine leaves AllLines. Any other link is wrapped with
		/// outLine in a new serial link from line's StartId to outLine's EndId, replacing both.
		/// </summary>
		CLine CreateSerial(CLine line , CLine outLine)
		{
			if(line is CSerialLine)
			{
				CSerialLine serial = (CSerialLine)line;
				serial.AnotherLines.Add(serial.EndLine);
				serial.EndId = outLine.EndId;
				serial.EndLine = outLine;

				AllLines.Remove(outLine);
				wasChange = true;
				return serial;
			}
			else
			{
				CSerialLine newLine = new CSerialLine();
				newLine.StartId = line.StartId;
				newLine.StartLine = line;
				
				newLine.EndId = outLine.EndId;
				newLine.EndLine = outLine;
				
				AllLines.Remove(line);
				AllLines.Remove(outLine);
				AllLines.Add(newLine);
				wasChange = true;
				return newLine;
			}
		}
		#endregion
		#region Print
		
		void PrintAllInfo()
		{
			AllLines.Sort(new CLineComparer());
			AllLines.ForEach(x=>Debug.Log(x.INFO));
		}
		
		void PrintMultioutlineStack()
		{
			StringBuilder sb = new StringBuilder();
			multiOutCLine.ToList().ForEach(x=>sb.Append(x.SIMPLE_NAME).Append(" "));
			Debug.Log(sb.ToString());
		}
		#endregion
		
		#region In-Out
		List<CLine> GetInput(CLine cLine)
		{
			return AllLines.FindAll(x=>x.EndId == cLine.StartId);
		}
		
		List<CLine> GetOutput(CLine cLine)
		{
			return AllLines.FindAll(x=>x.StartId == cLine.EndId);
		}
		#endregion
    }
	
	internal class CLineComparer : IComparer<CLine>
	{
		public int Compare(CLine x, CLine y)
		{
			return (x.StartId - y.StartId);
		}
	}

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

                    int inputCount = outElm.InputConnections.Count;
                    if(inputCount == 1)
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

        /// <summary>
        /// Each merge changes the graph the last pass walked, so the search is rerun from start
        /// until a pass merges nothing.
        /// </summary>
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

        /// <summary>
        /// Depth-first search for one series pair: an element other than a Battery with exactly one
        /// output, whose successor has exactly one input. Inputs of elm move from elm to the new
        /// Serial's First cleat and outputs of outE move to its Second cleat. Returns true after
        /// the first merge.
        /// </summary>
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

                    // The lists are copied to arrays because DisConnect removes entries from those
                    // same lists while the loops run.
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
