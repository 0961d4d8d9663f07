/*
 * IMGUI results table shown and hidden by a button. Row 0 holds headers and rows 1 to 5 hold data.
 * A cell starting with '^' is a read-only label, an empty cell is an input field, and any other
 * text is the pupil's entry, coloured green or red by IsCorrectInLine. AddResults fills the next
 * free row with mass, gravity and buoyant force, and the pupil types <, > or = into column 4.
 */
using UnityEngine;
public class L0708_Table : MonoBehaviour {

	public bool isVisible;
	public Texture hightlightTexture;
    /// <summary>
    /// Counts filled rows; when it reaches 5, the bottom button changes.
    /// </summary>
    int countOfResults = 0;
    /// <summary>
    /// The data rows start as bare "^" labels, except column 4. That cell starts empty so it
    /// renders as an input for the comparison sign.
    /// </summary>
    string[][] output = {
							new string[] {
											"^<b><color=red>Ключевая точка</color></b>",
					                       "^масса груза,кг",
					                       "^Сила тяжести,Н",
										   "^Выталкивающая сила,Н",
										   "^Сравнение Fт и Fa",
										   "^Поведение тела(погружается, всплывает, лежит на дне, плавает на поверхности)",
						                },
							new string[] {
											"^1",
											"^",
											"^",
										   "^",
										   string.Empty,
										   "^",
						                }, 
                            new string[] {
											"^2",
											"^",
											"^",
											"^",
										   string.Empty,
										   "^",
						                }, 
                            new string[] {
											"^3",
											"^",
											"^",
											 "^",
										   string.Empty,
										   "^",
						                }, 
                            new string[] {
											"^4",
											"^",
											"^",
										 "^",
										   string.Empty,
										   "^",
						                }, 
                            new string[] {
											"^5",
											"^",
											"^",
									       "^",
										   string.Empty,
										   "^",
						                }
	};
	public float left = 20;
	public float top = 20;
    public float e_width = 30;
    public float e_height = 25;
    public float t_width = 30;
    public float t_height = 30;
    /// <summary>
    /// Tolerance for "=": a gravity of 4.995 against a buoyant force of 5 counts as equal.
    /// </summary>
    float Eps = 0.01f;
    public void AddResults(float weight, float gravity, float archim)
    {
        int i = 1;//пропустить заголовки
        // Finds the first row whose mass cell is a bare "^"; a full table takes no more results.
        for (; i<output.Length; i++)
        {
            if (output[i][1] == "^")
            {
                break;
            }
           
        }
        if (i == output.Length) return;
        countOfResults++;
        // Values keep the '^' prefix so they render as labels; for example, 9.81 is stored as
        // "^9.81". The comparison cell is emptied for fresh input.
        output[i][1] = "^" + weight;
        output[i][2] = "^" + gravity;
        output[i][3] = "^" + archim;
        output[i][4] = string.Empty;
    }
    public void ClearResults()
    {
        // Only filled rows are reset, and each one lowers countOfResults by one.
        for (int i = 1; i < output.Length; i++)
        {
            if (output[i][1] != "^")
            {
                output[i][1] = "^";
                output[i][2] = "^";
                output[i][3] = "^";
                output[i][4] = string.Empty;
                countOfResults--;
            }
        }
    }
    public bool IsCorrectInLine(int i)
    {
        // A row with no gravity or buoyant value passes, so empty rows never make the table
        // incorrect.
        if (output[i][3] == "^") return true;
        if (output[i][2] == "^") return true;
        float gravity, archim;
        try
        {
            // Substring(1) strips the '^'. A value that does not parse marks the row incorrect.
            gravity = float.Parse(output[i][2].ToString().Substring(1));
            archim = float.Parse(output[i][3].ToString().Substring(1));
        }catch
        {
            return false;
        }
        // For gravity 4 and buoyant force 4.005, both "<" and "=" are accepted, because the
        // difference of 0.005 is inside Eps.
        if(gravity < archim && output[i][4] == "<")
        {
            return true;
        }
        if (gravity > archim && output[i][4] == ">")
        {
            return true;
        }
        if (Mathf.Abs(gravity - archim) < Eps && output[i][4] == "=")
        {
            return true;
        }
        return false;
    }
    public bool IsCorrectTable()
    {
        for (int i = 1; i < output.Length; i++)
        {
            if (!IsCorrectInLine(i))
            {
                return false;
            }
        }
        return true;
    }
	void Update () {
	
	}
	
	void OnGUI()
	{
		
		if (GUI.Button(new Rect(Screen.width - 100, 10,100,20),"Таблица"))
		{
			isVisible = !isVisible;
		}
		if(isVisible)
		{
            // With six rows of six cells, the box is (30+30)*4 = 240 pixels wide and (25+30)*4 =
            // 220 pixels tall.
            GUI.Box(new Rect(left, top, (e_width + t_width) * (output.Length - 2), (e_height + t_height) * (output[0].Length - 2)), string.Empty);
			for(int i = 0; i < output.Length; i ++ )
			{
				for (int j = 0; j < output[i].Length; j ++ )
				{
					if (output[i][j] == string.Empty)
					{
                        // Column j sits at j*t_width+left+15 and row i at i*t_height+top. For
                        // example, row 2, column 4 is drawn at (155, 80). Once text is typed, the
                        // cell is no longer empty and takes the coloured branch on the next pass.
                        output[i][j] = GUI.TextField(new Rect(j * t_width + left + 15, i * t_height + top, e_width, e_height), output[i][j]);
					}
					else if (output[i][j][0] == '^')
					{
                        GUI.Label(new Rect(j * t_width + left + 15, i * t_height + top, e_width, e_height), output[i][j].Substring(1, output[i][j].Length - 1));
					}
					else
					{
						string edited;
                        if (!IsCorrectInLine(i))
                        {
                            Color bufColor = GUI.color;
                            GUI.color = Color.red;
                            edited = GUI.TextField(new Rect(j * t_width + left + 15, i * t_height + top, e_width, e_height), output[i][j]);
                            GUI.color = bufColor;
                        }else
                        {
                            Color bufColor = GUI.color;
                            GUI.color = Color.green;
                            edited = GUI.TextField(new Rect(j * t_width + left + 15, i * t_height + top, e_width, e_height), output[i][j]);
                            GUI.color = bufColor;
                        }
						// An edit in a coloured field is stored only when it leaves the field
						// empty. To change an answer, the pupil clears the cell first; it then
						// returns as a plain input.
						if (edited == string.Empty)
						{
							output[i][j] = edited;
						}
					}
					
				}	
			}
            // At five results the button reads "Готово". Otherwise it reads "Далее" and hides the
            // table.
            if (countOfResults == 5)
            {
                if (GUI.Button(new Rect(output[output.Length - 1].Length * t_width + left, output.Length * t_height + top, e_width, e_height), "Готово"))
                {
                }
            }
            else
            {
                if (GUI.Button(new Rect(output[output.Length - 1].Length * t_width + left, output.Length * t_height + top, e_width, e_height), "Далее"))
                {
                    isVisible = false;
                }
            }
            // The close button is placed at (6+1)*30 = 210 pixels, without the left offset.
            if (GUI.Button(new Rect((output[output.Length - 1].Length + 1)*t_width, top, 22, 22), "X"))
            {
                isVisible = false;
            }
		}
	}
}
