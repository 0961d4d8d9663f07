/*
 * Builds a test circuit of a battery and resistors, keeps a CLine for each connection, and logs
 * the links before and after CalculateCircuit reduces them.
 */
using UnityEngine;
using CircuitLib;
using System.Collections.Generic;

public class LibTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Battery B1 = new Battery(){Name = "B1"};
		// Output on Second makes First the battery's input, which matches R7 connecting back into
		// B1's First terminal.
		B1.SetOutputCleat(Element.Cleat.Second);
		
		Resistor R1 = new Resistor(){Name = "R1", Resistance = 50};
		Resistor R2 = new Resistor(){Name = "R2", Resistance = 50};
		Resistor R3 = new Resistor(){Name = "R3", Resistance = 50};
		Resistor R4 = new Resistor(){Name = "R4", Resistance = 50};
		Resistor R5 = new Resistor(){Name = "R5", Resistance = 50};
		Resistor R6 = new Resistor(){Name = "R6", Resistance = 50};
		Resistor R7 = new Resistor(){Name = "R7", Resistance = 50};
		Resistor R8 = new Resistor(){Name = "R8", Resistance = 50};
		Resistor R9 = new Resistor(){Name = "R9", Resistance = 50};
		Resistor R10 = new Resistor(){Name = "R10", Resistance = 50};
		Resistor R11 = new Resistor(){Name = "R11", Resistance = 50};
		Resistor R12 = new Resistor(){Name = "R12", Resistance = 50};
		Resistor R13 = new Resistor(){Name = "R13", Resistance = 50};
		Resistor R14 = new Resistor(){Name = "R14", Resistance = 50};
		Resistor R15 = new Resistor(){Name = "R15", Resistance = 50};
		Resistor R16 = new Resistor(){Name = "R16", Resistance = 50};
		Resistor R17 = new Resistor(){Name = "R17", Resistance = 50};
		Resistor R18 = new Resistor(){Name = "R18", Resistance = 50};
		Resistor R19 = new Resistor(){Name = "R19", Resistance = 50};
		Resistor R20 = new Resistor(){Name = "R20", Resistance = 50};
		Resistor R21 = new Resistor(){Name = "R21", Resistance = 50};
		Resistor R22 = new Resistor(){Name = "R22", Resistance = 50};
		Resistor R23 = new Resistor(){Name = "R23", Resistance = 50};
		Resistor R24 = new Resistor(){Name = "R24", Resistance = 50};
		Resistor R25 = new Resistor(){Name = "R25", Resistance = 50};
		Resistor R26 = new Resistor(){Name = "R26", Resistance = 50};
		Resistor R27 = new Resistor(){Name = "R27", Resistance = 50};
		Resistor R28 = new Resistor(){Name = "R28", Resistance = 50};
		Resistor R29 = new Resistor(){Name = "R29", Resistance = 50};
		Resistor R30 = new Resistor(){Name = "R30", Resistance = 50};
		Resistor R31 = new Resistor(){Name = "R31", Resistance = 50};
		Resistor R32 = new Resistor(){Name = "R32", Resistance = 50};
		Resistor R33 = new Resistor(){Name = "R33", Resistance = 50};
		Resistor R34 = new Resistor(){Name = "R34", Resistance = 50};
		Resistor R35 = new Resistor(){Name = "R35", Resistance = 50};
		
		List<CLine> lines = new List<CLine>();
		
		// Every Connect runs from the caller's Second terminal to the callee's First, so each
		// connected resistor's input becomes First.
		CLine La = B1.Connect(Element.Cleat.Second, R1, Element.Cleat.First);
		lines.Add(La);
		
		// R1 feeds R2 and R3, which both feed R4; R4 feeds R5 and R6, which both feed R7, giving
		// two parallel pairs in series between R1 and R7.
		lines.Add(R1.Connect(Element.Cleat.Second, R2, Element.Cleat.First));
		lines.Add(R1.Connect(Element.Cleat.Second, R3, Element.Cleat.First));
		
		lines.Add(R2.Connect(Element.Cleat.Second, R4, Element.Cleat.First));
		lines.Add(R3.Connect(Element.Cleat.Second, R4, Element.Cleat.First));
		
		lines.Add(R4.Connect(Element.Cleat.Second, R6, Element.Cleat.First));
		lines.Add(R4.Connect(Element.Cleat.Second, R5, Element.Cleat.First));
		
		lines.Add(R5.Connect(Element.Cleat.Second, R7, Element.Cleat.First));
		lines.Add(R6.Connect(Element.Cleat.Second, R7, Element.Cleat.First));
		
		lines.Add(R7.Connect(Element.Cleat.Second, B1, Element.Cleat.First));

		// Starting at La, R1 fans out, so La is stacked. R1→R2 with R2→R4 becomes a serial link,
		// and so does R1→R3 with R3→R4. Both run from R1 to R4, so they fold into one parallel
		// link, which is then joined in series with La.
		CalculateCircuit c = new CalculateCircuit(){Start = La, AllLines = lines};
		c.Analize();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
