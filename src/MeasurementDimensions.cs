/*
 * Runs a measuring exercise in stages, tracked by currentStage. NextStage freezes the parent's
 * MarkerObject, places objectToMove at fp or at sp[stage] and tweens it into place. When that
 * tween ends, iTween sends DrawDimensionLines, which builds sticks, an arrow and a size label
 * between fp and sp[stage], records them in generatedObjects, advances the stage and fires the
 * caller's callback with the unfreeze appended. Update starts a stage whenever another script
 * raises ExecNextStage, and ClearLines and ReturnObject undo the drawing and the move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Контроллер ВСЕЙ задачи измерения размеров
/// </summary>
public class MeasurementDimensions : MonoBehaviour
{
    /// <summary>
    /// Offset линии измерения относитель перемещаемого объекта. 
    /// </summary>
    public float offsetOfDimLines = 0.5f;
    /// <summary>
    /// Extra length of the extension sticks past the arrow line: the sticks reach offsetOfDimLines
    /// + additionalOffset (0.55 by default), while the arrow sits at offsetOfDimLines.
    /// </summary>
    public float additionalOffset = 0.05f;
    /// <summary>
    /// Если измеренный размер меньше этого значения - нужно рисовать "не в плоскости" линию
    /// </summary>
    public float minDist = 0.3f;

    /// <summary>
    /// Конечная позиция объекта. сюда переносим в процессе
    /// </summary>
    public Transform fp;
    public GameObject objectToMove;

    /// <summary>
    /// Per-stage tween duration in seconds, used for the object move and for every line animation
    /// of that stage; its length sets how many stages NextStage runs.
    /// </summary>
    public float[] time;
    public Vector3[] newRotEuler;

    /// <summary>
    /// Per-stage second measured point, and also where the object is placed when invertDir is set
    /// for that stage; it needs an entry for each stage that NextStage reaches.
    /// </summary>
    public Transform[] sp;
    public bool[] invertDir;

    /// <summary>
    /// Размер в сантиметрах.
    /// </summary>
    public float[] sizes;
    public ArrowSetPosition stick;
    public ArrowSetPosition arrow2side;
    public ArrowSetPosition arrow2sideInv;
    public TextMesh textMesh;

    private Vector3 startPosition;
    private Quaternion startRotation;
    private Transform startParent;

    /// <summary>
    /// Index of the next stage to run; it is advanced only at the end of DrawDimensionLines.
    /// </summary>
    public int currentStage;
    /// <summary>
    /// Хранит созданные линии и числа для стирания
    /// </summary>
    public List<GameObject> generatedObjects;

    /// <summary>
    /// Находится ли перемещаемый объект в плоскости линий измерения?
    /// </summary>
    public bool NeedToDrawDimensionLines = true;
    /// <summary>
    /// Если сам перемещаемый объект невозможно поместить в плоскость - задать ориентацию линий измерения в плоскости
    /// </summary>
    public bool ParallelDimensionLines = false;

    //в другом  скрипте эмулируется кнопка
    public bool ExecNextStage = false;

    private void Awake()
    {
        currentStage = 0;
        if(time.Length != newRotEuler.Length)
        {
            throw new System.ArgumentException("check sizes of the arrays");
        }
        startPosition = objectToMove.transform.localPosition;
        startRotation = objectToMove.transform.localRotation;
        startParent = objectToMove.transform.parent;
    }

    public bool IsComplete()
    {
        // Measured against sizes.Length, while NextStage stops at time.Length, so the two agree
        // only when those arrays have equal length.
        return currentStage >= sizes.Length;
    }

    public void ClearLines()
    {
        foreach(GameObject obj in generatedObjects)
        {
            UnityEngine.Object.Destroy(obj);
        }
        generatedObjects.Clear();
    }

    public void ReturnObject()
    {
        // The parent is restored first so that the saved local position and rotation are applied
        // in the original parent's space.
        objectToMove.transform.parent = startParent;
        objectToMove.transform.localPosition = startPosition;
        objectToMove.transform.localRotation = startRotation;
    }

    bool updatePosition;
    bool updateRotation;
    void FreezeTranslationRotation()
    {
        // Requires this object to have a parent. The marker's position and orientation updates are
        // saved and then switched off while a stage animates.
        MarkerObject markObj = transform.parent.GetComponent<MarkerObject>();
        if (markObj != null)
        {
            updatePosition = markObj.UpdatePosition;
            updateRotation = markObj.UpdateOrientation;

            markObj.UpdateOrientation = markObj.UpdatePosition = false;
        }
    }

    void UnFreezeTranslationRotation()
    {
        MarkerObject markObj = transform.parent.GetComponent<MarkerObject>();
        if (markObj != null)
        {
            markObj.UpdatePosition = updatePosition;
            markObj.UpdateOrientation = updateRotation;
        }
    }

    /// <summary>
    /// Переход к следующему шагу.
    /// </summary>
    public void NextStage(System.Action OnAnimationComplete)
    {
        float time = 0;
        // Past the last stage the callback runs at once, without freezing the marker or moving
        // anything.
        if(currentStage >= this.time.Length)
        {
            OnAnimationComplete();
            return;
        }

        FreezeTranslationRotation();
        // The unfreeze is appended after the caller's handler, so the marker flags are restored
        // when DrawDimensionLines fires the callback.
        OnAnimationComplete = OnAnimationComplete + UnFreezeTranslationRotation;

        if (currentStage == 0)
        {
            // Only the first stage reparents the object under this controller. From then on, the
            // local positions of fp and sp are copied straight into its local space, which lines
            // up only when they share this parent.
            objectToMove.transform.parent = transform;
            if (invertDir != null && invertDir.Length > currentStage && invertDir[currentStage])
            {
                objectToMove.transform.localPosition = sp[currentStage].localPosition;
                objectToMove.transform.localRotation = Quaternion.Euler(newRotEuler[currentStage]);
                // MoveFrom puts the object 10 world units along its up axis and slides it back to
                // the placed pose over time[stage]. On completion, iTween sends DrawDimensionLines
                // to this object with the combined callback as its argument.
                iTween.MoveFrom(objectToMove, iTween.Hash("position", objectToMove.transform.position + objectToMove.transform.up * 10, "time", this.time[currentStage], "islocal", false, "oncomplete", "DrawDimensionLines",  "oncompletetarget", gameObject, "oncompleteparams", OnAnimationComplete));
                time += this.time[currentStage];
            }
            else
            {
                objectToMove.transform.localPosition = fp.localPosition;
                objectToMove.transform.localRotation = Quaternion.Euler(newRotEuler[currentStage]);
                iTween.MoveFrom(objectToMove, iTween.Hash("position", objectToMove.transform.position + objectToMove.transform.up * 10, "time", this.time[currentStage], "islocal", false, "oncomplete", "DrawDimensionLines", "oncompletetarget", gameObject, "oncompleteparams", OnAnimationComplete));
                time += this.time[currentStage];
            }

            
        }
        else
        {
            if (invertDir != null && invertDir.Length > currentStage && invertDir[currentStage])
            {
                objectToMove.transform.localPosition = sp[currentStage].localPosition;
                objectToMove.transform.localRotation = Quaternion.Euler(newRotEuler[currentStage]);
                iTween.MoveFrom(objectToMove, iTween.Hash("position", objectToMove.transform.position + objectToMove.transform.up * 10, "time", this.time[currentStage], "islocal", false, "oncomplete", "DrawDimensionLines", "oncompletetarget", gameObject, "oncompleteparams", OnAnimationComplete));
                time += this.time[currentStage];
            }
            else
            {
                objectToMove.transform.localPosition = fp.localPosition;
                objectToMove.transform.localRotation = Quaternion.Euler(newRotEuler[currentStage]);
                iTween.MoveFrom(objectToMove, iTween.Hash("position", objectToMove.transform.position + objectToMove.transform.up * 10, "time", this.time[currentStage], "islocal", false, "oncomplete", "DrawDimensionLines", "oncompletetarget", gameObject, "oncompleteparams", OnAnimationComplete));
                time += this.time[currentStage];
            }
        }
    }

    /// <summary>
    /// Нарисует линию измерения текущего размера.
    /// </summary>
    public void DrawDimensionLines(System.Action OnAnimationComplete)
    {
        // With drawing off, the stage still advances and the callback still runs.
        if (NeedToDrawDimensionLines)
        {
            // The offset direction is the object's up axis, or with ParallelDimensionLines its
            // right axis (up × forward in Unity's left-handed frame).
            Vector3 normal = ParallelDimensionLines ? 
                Vector3.Cross(objectToMove.transform.up, objectToMove.transform.forward) : 
                objectToMove.transform.up;

            Vector3 offset = normal * (offsetOfDimLines + additionalOffset);

            ArrowSetPosition instance1 = UnityEngine.Object.Instantiate(stick) as ArrowSetPosition;
            ArrowSetPosition instance2 = UnityEngine.Object.Instantiate(stick) as ArrowSetPosition;

            generatedObjects.Add(instance1.gameObject);
            generatedObjects.Add(instance2.gameObject);

            instance1.transform.parent = this.transform;
            instance2.transform.parent = this.transform;

            // Each stick spans from a measured point to that point shifted by the full offset, one
            // at fp and one at sp[stage]; each then grows out from its StartPos.
            instance1.SetNewPosition(fp.position, fp.position + offset);
            instance2.SetNewPosition(sp[currentStage].position, sp[currentStage].position + offset);

            // анимация
            iTween.MoveFrom(instance1.EndPos.gameObject, iTween.Hash("position", instance1.StartPos.localPosition, "time", time[currentStage], "islocal", true));
            iTween.MoveFrom(instance2.EndPos.gameObject, iTween.Hash("position", instance2.StartPos.localPosition, "time", time[currentStage], "islocal", true));

            // The arrow runs at the shorter offset, so the sticks overshoot it by
            // additionalOffset.
            Vector3 offset1 = normal * offsetOfDimLines;

            // Below minDist the inverted arrow prefab is used; e.g. a distance of 0.2 against 0.3
            // picks arrow2sideInv.
            float distance = Vector3.Distance(fp.position, sp[currentStage].position);

            ArrowSetPosition instance3 = UnityEngine.Object.Instantiate(
                distance < minDist ? arrow2sideInv : arrow2side
                ) as ArrowSetPosition;

            instance3.transform.parent = this.transform;
            generatedObjects.Add(instance3.gameObject);

            instance3.SetNewPosition(fp.position + offset1, sp[currentStage].position + offset1);

            // Midpoint of the arrow's ends in the arrow's local space; the label is placed there
            // and both arrowheads spread out from it.
            Vector3 pos = (instance3.EndPos.transform.localPosition + instance3.StartPos.transform.localPosition) / 2;

            TextMesh instance4 = UnityEngine.Object.Instantiate(textMesh) as TextMesh;
            generatedObjects.Add(instance4.gameObject);
            // The label is first parented to the arrow so that pos is applied in the arrow's
            // space, then moved under this controller; Unity keeps its world position on
            // reparenting.
            instance4.gameObject.transform.parent = instance3.transform;
            instance4.text = sizes[currentStage].ToString();
            instance4.gameObject.transform.localPosition = pos;
            instance4.gameObject.transform.parent = this.transform;

            // анимация
            iTween.MoveFrom(instance3.StartPos.gameObject, iTween.Hash("position", pos, "time", time[currentStage], "islocal", true));
            iTween.MoveFrom(instance3.EndPos.gameObject, iTween.Hash("position", pos, "time", time[currentStage], "islocal", true));
        }

        // The stage advances before the callback runs, so the callback and IsComplete already see
        // the next stage.
        ++currentStage;
        OnAnimationComplete();
    }

    void Update()
    {
        if (ExecNextStage)
        {
            // Runs one stage with an empty callback; the flag is cleared right away, so each raise
            // of the flag starts one stage.
            NextStage(() => { });
            ExecNextStage = false;
        }
    }
}
