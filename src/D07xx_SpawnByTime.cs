/*
 * Places a row of inactive line objects between two marker transforms, then, after StartScene,
 * reveals them in order while a clock and a color cycle run. Start builds the row once and freezes
 * both animations. reset rewinds the row and hides it for each restart. FixedUpdate does nothing
 * until StartScene sets start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class D07xx_SpawnByTime : Demo
{
    public GameObject spawnObj;
    public List<GameObject> spObj;
    public GameObject paren;
    public GameObject sceneObj;
    float lastSwitchColorTime = 0;
    public Color[] sColor;
    int colorIndex = 0;
    public bool slowmo = false;
    public TextMesh timer;
    Vector3 startPos;
    Vector3 endPos;
    public Transform StartPosition;
    public Transform EndPostion;

    Vector3 startPosition;
    Vector3 endPosition;

    Dictionary<float, GameObject> lines;
    bool start = false;
    int lastIndex = 0;
    float startTime;
    public float dt = 1.5f;
    public float eps = 0.01f;
    float tick = 1;
    public float step = 0.001f;
    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1f; 
        // Speed 0 holds the parent animation on its first frame, and reset later rewinds it to
        // time 0.
        paren.animation["Take 001"].speed = 0;
        paren.animation.Play("Take 001");

        startPosition = StartPosition.position;
        endPosition = EndPostion.position;

        Vector3 dirVec = (endPosition - startPosition).normalized * step;

        Vector3 currentPos = startPosition;
        // The count is truncated, so the row can stop short of the end marker by up to one step; a
        // distance of 1.5 with step 0.001 gives 1500 objects, one every 0.001 units.
        int N = (int)(Vector3.Distance(startPosition, endPosition) / step);
        for (int i = 0; i < N; i++)
        {
            GameObject go = (GameObject)Instantiate(spawnObj, currentPos, spawnObj.transform.rotation);
            go.transform.localScale = paren.transform.localScale;
            go.transform.parent = paren.transform;
            spObj.Add(go);
            go.SetActive(false);
            currentPos += dirVec;
        }
        startTime = Time.time;
        lastSwitchColorTime = Time.time;
        gameObject.renderer.material.color = sColor[colorIndex];
    }

    void Spawn()
    {
        // spObj needs at least one object. Each pass activates the next object and tints it with
        // the current color, and stops at the last object or at the first object whose local x is
        // not greater than this object's.
        while (spObj[lastIndex].transform.localPosition.x > this.transform.localPosition.x && lastIndex +1 < spObj.Count)
        {            
            lastIndex++;
            spObj[lastIndex].GetComponent<LineRenderer>().SetColors(sColor[colorIndex],sColor[colorIndex]);                
            spObj[lastIndex].gameObject.SetActive(true);            
        }
    }

    public void StartScene()
    {
        Debug.Log("Start Scene");
        // reset sets the scene animation speed to 0, so the speed must be assigned after it.
        reset();
        sceneObj.animation["Take 001"].speed = dt;
        start = true;
    }

    void OnEnable()
    {        
    }
    void OnDisable()
    {        
    }

    void reset()
    {
        lastIndex = 0;
        startTime = Time.time;
        colorIndex = 0;
        lastSwitchColorTime = Time.time;
        gameObject.renderer.material.color = sColor[colorIndex];
        foreach (var e in this.spObj)
        {
            e.SetActive(false);
        }
        paren.animation["Take 001"].time = 0;
        sceneObj.animation["Take 001"].speed = 0f;
        sceneObj.animation.Play("Take 001");
    }
    void FixedUpdate()
    {
        if (!start) return;
        // Elapsed whole seconds are split into minutes and seconds, so 125 s shows as 02:05.
        timer.GetComponent<TextMesh>().text = string.Format("{0:00}:{1:00}", (int)(Time.time - startTime) / 60, (int)(Time.time - startTime) % 60);

        timer.GetComponent<TextMesh>().renderer.material.color = Color.Lerp(Color.green, Color.grey, Mathf.PingPong(Time.time, 1));

        Spawn();
        // Moves to the next color once per tick (1 second) and keeps the last color after the end
        // of the array is reached.
        if (colorIndex < sColor.Length-1 && (Time.time - lastSwitchColorTime) >= tick)
        {
            colorIndex++;
            lastSwitchColorTime = Time.time;
            gameObject.renderer.material.color = sColor[colorIndex];
        }                
    }

    void ReturnTime()
    {
        Time.timeScale = 1f;
    }
}
