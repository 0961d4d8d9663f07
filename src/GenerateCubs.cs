/*
 * Creates a row of cube primitives under this object and animates them into one of three stored
 * shapes and back to the row. Generate picks the next shape from BODIES in a loop and spawns one
 * cube per coordinate, recording each cube's row position and target in items. Build and
 * OnStartPositions start the shared Animate coroutine toward targets or row slots, then invoke
 * buildComplete or dislocateComplete. While a move runs, isAnimating makes them refuse to respawn
 * cubes or start another move, returning false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;

public class GenerateCubs : MonoBehaviour
{
	public Material cubeMaterial;
	public int number = 8;
    /// <summary>
    /// The default callbacks only log; callers can replace them to react when a move finishes.
    /// </summary>
    public Action buildComplete = () => {
		Debug.Log("buildComplete");
		return;
	};
    public Action dislocateComplete = () => {
		Debug.Log("dislocateComplete");
		return;
	};

	/// <summary>
	/// Each body lists eight local cell coordinates, one cube per entry, used as the build targets.
	/// </summary>
	private List<Vector3> FIRST_BODY = new List<Vector3>()
	{
		new Vector3(0, 0, -2),
		new Vector3(0, 0, -1),
		new Vector3(0, 0, 0),
		new Vector3(0, 0, 1),

		new Vector3(0, 1, -1),
		new Vector3(-1, 0, -1),
		new Vector3(1, 0, -1),
		new Vector3(0, -1, -1)
	};

	private List<Vector3> SECOND_BODY = new List<Vector3>()
	{
		new Vector3(0, 0, 0),
		new Vector3(0, 0, 1),
		new Vector3(0, 1, 0),
		new Vector3(0, 1, 1),
		
		new Vector3(-1, 0, 0),
		new Vector3(-1, 0, 1),
		new Vector3(-1, 1, 0),
		new Vector3(-1, 1, 1),
	};
	
	private List<Vector3> THIRD_BODY = new List<Vector3>()
	{
		new Vector3(0, 0, -1),
		new Vector3(0, 0, 0),
		new Vector3(0, 0, 1),
		
		new Vector3(1, 0, -1),
		new Vector3(1, 0, 1),

		new Vector3(2, 0, -1),
		new Vector3(2, 0, 0),
		new Vector3(2, 0, 1),
	};

    /// <summary>
    /// Maps each spawned cube to its row slot and its target, and is rebuilt on every successful
    /// GenerateItems.
    /// </summary>
    private Dictionary<GameObject, CubePositions> items;
	private LinkedList<List<Vector3>> bodies;
	private System.Random random;
    private bool isAnimating;
	
	/// <summary>
	/// Built lazily in FIRST, SECOND, THIRD order; the nodes hold the same list objects, so editing
	/// one changes that body.
	/// </summary>
	public LinkedList<List<Vector3>> BODIES {
		get {
			if (bodies == null) {
				bodies = new LinkedList<List<Vector3>>();
				bodies.AddLast(FIRST_BODY);
				bodies.AddLast(SECOND_BODY);
				bodies.AddLast(THIRD_BODY);
			}
			return bodies;
		}
	}

	/// <summary>
	/// Points at the body last spawned; null until the first Generate.
	/// </summary>
	private LinkedListNode<List<Vector3>> CURRENT = null;

	// Use this for initialization
	void Start ()
	{
		
	}

	void GenerateItems (int number)
	{
	}

	/// <summary>
	/// Refuses while a move runs; otherwise destroys the old cubes and spawns a unit-scale cube per
	/// coordinate at its row slot, with the body point as its target.
	/// </summary>
	bool GenerateItems(List<Vector3> coordinates) {
		if (!isAnimating) {
			DestroyOldItems();


			items = new Dictionary<GameObject, CubePositions> ();
			random = new System.Random ();
			
			for (int i = 0; i < coordinates.Count; i++) {
				GameObject obj = GameObject.CreatePrimitive (PrimitiveType.Cube);
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
				
				obj.GetComponent<MeshRenderer> ().material = cubeMaterial;
				
				
				obj.transform.localPosition = CreatePositionOnLine (i);
				obj.transform.localRotation = Quaternion.Euler(0, 0, 0);

				// The start is read after placing the cube, so a DISLOCATED move returns it to
				// this exact row slot.
				items.Add (obj, new CubePositions (obj.transform.localPosition, coordinates [i]));
			}
			return true;
		} 

        return false;
	}

	//create coordinates
	private Vector3 CreateCoordinatesOnCircle(float radius, int countFigures, int indexFigure) 
	{
		// Integer division comes first: with 8 figures and index 3, 360 / 8 = 45, times 3 gives
		// 135, which then feeds Sin and Cos.
		float angle = 360 / countFigures * indexFigure;
		float x = radius * Mathf.Sin (angle);
		float z = radius * Mathf.Cos (angle);
		
		return new Vector3 (x, 0, z);
	}

	/// <summary>
	/// Places cubes alternately right and left of centre at z = -5, each further out: index 0 gives
	/// x = 1, 1 gives -2, 2 gives 3, 3 gives -4.
	/// </summary>
	private Vector3 CreatePositionOnLine(int index)
	{
		Vector3 position = Vector3.zero;
		position.z = -5;

		if (index % 2 == 0) {
			position.x = 2 * ((index + 1) / 2f);
		} else {
			position.x = -2 * ((index + 1) / 2f);
		
		}

		return position;
	}

	private void DestroyOldItems()
	{
        if (items != null) {
            // Each cube is destroyed once from a copied key list; items itself is left as is and
            // replaced straight after by GenerateItems.
            List<GameObject> keys = items.Keys.ToList ();
            while (keys.Count > 0) {
                GameObject key = keys [keys.Count - 1];
                if (keys.Remove (key)) {
                    Destroy (key);
                }
            }
        }
	}

	/// <summary>
	/// True only when every cube sits exactly on its position for the type, and true for empty
	/// items; the exact test works because Animate snaps near cubes, and Animate checks items for
	/// null first.
	/// </summary>
	private bool AnimationIsCompliteness(GenerateCubs.AnimationType _type)
    {
		List<GameObject> objects = items.Keys.ToList ();
		
		foreach(var go in objects)
        {
			var trn = go.transform;
			var position = trn.transform.localPosition;
			var desirePosition = items[go].Vector(_type);
			
			if(Vector3.Distance(position, desirePosition) != 0)
            {
				return false;
			}
		}
		
		return true;
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// For n above 1 returns n points stepping +1 along z from the origin, so 3 gives (0,0,0),
	/// (0,0,1), (0,0,2); zero or less gives an empty list.
	/// </summary>
	List<Vector3> GeneratePositions (int number)
	{
		if (number <= 0) {
			return new List<Vector3>();
		} else if (number == 1) {
			return new List<Vector3>{Vector3.zero};
		} else {
			var output = new List<Vector3>{Vector3.zero};
			for (int i = 1; i < number; i++)
            {
				Vector3 previous = output [output.Count - 1];
				Vector3 newPosition = new Vector3 (previous.x, previous.y, previous.z + 1);
				
				output.Add(newPosition);			 
			}

            return output;
		}
	}

	IEnumerator AnimateItems()
    {
        return Animate(GenerateCubs.AnimationType.BUILDING);
	}
	
    IEnumerator DislocationOnStartPosition()
    {
        return Animate(GenerateCubs.AnimationType.DISLOCATED);
    }

	IEnumerator Animate(GenerateCubs.AnimationType _type)
    {
        // Held for the whole move so the public entry points refuse new work; with no items the
        // loop is skipped and the callback still fires.
        isAnimating = true;
        while (items != null && !AnimationIsCompliteness(_type))
        {
			List<GameObject> objects = items.Keys.ToList ();
			foreach (GameObject go in objects)
            {
				Transform child = go.transform;
				Vector3 desirePosition = items[go].Vector(_type);
				// Slerp with 2 * deltaTime covers about 3% of the remaining way per frame at 60
				// fps and bends the path around the local origin; within 0.05 the cube snaps so
				// completion can be exact.
				if (Vector3.Distance(child.localPosition, desirePosition) > 0.05) {
					child.localPosition = Vector3.Slerp (child.localPosition, desirePosition, 2 * Time.deltaTime);
				} else {
					child.localPosition = desirePosition;
				}

			}
			
			yield return new WaitForEndOfFrame();
		}
        
		// Cleared before the callback so a handler may call Generate, Build or OnStartPositions
		// right away.
		isAnimating = false;
        switch(_type)
        {
            case GenerateCubs.AnimationType.BUILDING:
			
            buildComplete();
			
            break;
			
            case GenerateCubs.AnimationType.DISLOCATED:
			
            dislocateComplete();
			
            break;
        }

        yield return new WaitForEndOfFrame();
	}

    private class CubePositions
    {
        public CubePositions(Vector3 _start, Vector3 _desire)
        {
            this.desirePositions = _desire;
            this.startPositions = _start;
        }

        public Vector3 DesirePositions
        {
            get
            {
                return desirePositions;
            }
        }

        public Vector3 StartPositions
        {
            get
            {
                return startPositions;
            }
        }

        /// <summary>
        /// BUILDING selects the body target; DISLOCATED and any other value select the row slot.
        /// </summary>
        public Vector3 Vector(GenerateCubs.AnimationType _type)
        {
            switch (_type)
            {
                case GenerateCubs.AnimationType.BUILDING:
                    return this.desirePositions;
                case GenerateCubs.AnimationType.DISLOCATED:
                    return this.startPositions;
                default:
                    return this.startPositions;
            }
        }

        private Vector3 desirePositions;
        private Vector3 startPositions;
    }

	/// <summary>
	/// random.Next(0, 3) yields 0, 1 or 2, stepping +1 along z, y or x; random is assigned only in
	/// GenerateItems, so that must have run first.
	/// </summary>
	Vector3 IterateVectorByRandomAxis(Vector3 source)
	{
		Vector3 newVector;

		int index = random.Next(0, 3);

		switch (index) {
		case 0:
			newVector = new Vector3(source.x, source.y, source.z + 1);
			break;
		case 1:
			newVector = new Vector3(source.x, source.y + 1, source.z);
			break;
		case 2:
			newVector = new Vector3(source.x + 1, source.y, source.z);
			break;
		default:
			newVector = source;
			break;
		}

		return newVector; 
	}

	/// <summary>
	/// Cycles FIRST, SECOND, THIRD and wraps to FIRST; CURRENT advances before GenerateItems is
	/// tried, so a call refused during a move still skips that body.
	/// </summary>
	public bool Generate()
	{
		if (CURRENT == null) {
			CURRENT = BODIES.First;
		} else if (CURRENT.Next != null) {
			CURRENT = CURRENT.Next;
		} else {
			CURRENT = BODIES.First;
		}
		
		return GenerateItems(CURRENT.Value);
	}
	
	/// <summary>
	/// Called before any Generate, the move ends at once and still fires buildComplete.
	/// </summary>
	public bool Build() 
	{
        if (!isAnimating)
        {
            StartCoroutine (AnimateItems ());
			return true;
        }
        return false;
	}

    /// <summary>
    /// Sends the cubes back to their row slots, with the same refusal and return rules as Build.
    /// </summary>
    public bool OnStartPositions()
    {
        if (!isAnimating)
        {
            StartCoroutine(DislocationOnStartPosition());
			return true;
        }
        return false;
    }


	public enum AnimationType { BUILDING, DISLOCATED }
}
