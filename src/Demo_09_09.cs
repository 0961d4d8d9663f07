/*
 * Demo subclass holding an extinguisher, a jet van and a private string-keyed stage map.
 */
using System.Collections.Generic;
using UnityEngine;

public class Demo_09_09 : Demo
{
    private Dictionary<string, Stage> stages;
    public Demo_09_09_Extinguisher extinguisher;
    public Demo_09_09_Jet_Van jetVan;
}
