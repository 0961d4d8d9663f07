/*
 * Reads a revision number from a text file under the application's data folder at startup and
 * writes a version string built from it into the label. A missing file or non-numeric text lands
 * in the catch and leaves the label unchanged.
 */
using UnityEngine;

using System.IO;

public class MainInterfaceRevision : MonoSingleton<MainInterfaceRevision>
{
    private int FIRST_NUMBER;
    private string FILE_NAME = "/Data/revision.txt";

    public UILabel label;

    void Start()
    {
        try
        {
            StreamReader reader = new StreamReader(Application.dataPath + FILE_NAME);
            string text = reader.ReadToEnd();
            int number = int.Parse(text);
            reader.Close();

            // Example: file text 2345 gives middle part 1 + 2345 / 1000 = 3 and last part 2345 %
            // 1000 = 345. FIRST_NUMBER keeps its default of 0 here.
            string labelText = string.Format("Увлекательная реальность. ver: {0}.{1}.{2} © ООО \"Примертех\". 2013-2014 г.",
                FIRST_NUMBER,
                1 + number / 1000,
                number % 1000
            );

            label.text = labelText;
        }
        catch (System.Exception)
        {
        }
    }

    void Update()
    {
    }
}
