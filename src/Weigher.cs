/*
 * Runs a two-pan balance. Start wires AddWeight and RemoveWeight to the pan chosen by
 * targetScalepan, then builds a row of Weight objects from ListOfWeightParameters and hands each
 * of them those callbacks. Each physics step compares the pans' masses and eases a frozen clip
 * toward 0 (right heavier), 1.65 (balanced) or 3.3 (left heavier).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class Weigher : MonoBehaviour
{
    private float newAnimTime;
    private float currentAnimTime;

    public Scalepan SpLeft;
    public Scalepan SpRight;

    public Transform SetOfWeight;
    public GameObject WeightPrefab;

    public float speed = 1f;
    public float WidhtBetweenWeights = 0.4f;

    public TargetScalepanForWeights targetScalepan;
    public enum TargetScalepanForWeights
    {
        Left,
        Right
    }

    public System.Action<Rigidbody> AddWeight;
    public System.Func<Rigidbody, bool> RemoveWeight;

    private string leftMassText;
    private List<Weight> ListOfWeights = new List<Weight>();

    [System.Serializable]
    public class WeightParameters
    {
        [SerializeField] public float mass;
        [SerializeField] public float scale;
        [SerializeField] public GameObject WeightPrefab;
    }

    public List<WeightParameters> ListOfWeightParameters = new List<WeightParameters>();


    /// <summary>
    /// Lists only weights placed at least once, each as its name followed by its count, an x, its
    /// mass and the literal unit text.
    /// </summary>
    public string GetDescriptionWeight()
    {
        StringBuilder builder = new StringBuilder();

        foreach(Weight w in ListOfWeights)
        {
            if (w.SpawnCount > 0)
            {
                builder.Append(w.IdName);
                builder.Append(" (");
                builder.Append(w.SpawnCount.ToString());
                builder.Append("x");
                builder.Append(w.Mass.ToString());
                builder.Append(" г.) ");
            }
        }

        return builder.ToString();
    }

    void Start()
    {
        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = 1.65f;
        gameObject.animation.Play("Take 001");

        currentAnimTime = newAnimTime = 1.65f;

        // The lambdas read targetScalepan at each call, so changing it later redirects weights to
        // the other pan; they must exist before CreateSetOfWeights copies them into each Weight.
        AddWeight = (body) =>
        {
            switch (targetScalepan)
            {
                case TargetScalepanForWeights.Left:
                    SpLeft.AddWeight(body);
                    return;
                case TargetScalepanForWeights.Right:
                    SpRight.AddWeight(body);
                    return;
            }
        };


        RemoveWeight = (body) =>
        {
            switch (targetScalepan)
            {
                case TargetScalepanForWeights.Left:
                    return SpLeft.RemoveWeight(body);
                case TargetScalepanForWeights.Right:
                    return SpRight.RemoveWeight(body);
                default:
                    return false;
            }
        };

        CreateSetOfWeights();
    }

    public void CreateSetOfWeights()
    {
        ClearSetOfWeights();

        Vector3 splitWeight = new Vector3(0.0f, 0.0f, -WidhtBetweenWeights);
        // Centres the row along local z by starting half the count, in integer division, of
        // spacings away. E.g. 5 weights 0.4 apart start at +0.8 and step to -0.8, while an even
        // count sits half a spacing off centre.
        Vector3 placePos = SetOfWeight.localPosition - splitWeight * (ListOfWeightParameters.Count / 2);

        for (int i = 0; i < ListOfWeightParameters.Count; ++i)
        {
            WeightParameters parameters = ListOfWeightParameters[i];

            // An entry's own prefab takes precedence over the shared WeightPrefab, and whichever
            // prefab is used must carry a Weight component.
            GameObject instance = Instantiate(parameters.WeightPrefab != null ? parameters.WeightPrefab : WeightPrefab, 
                placePos, 
                Quaternion.identity) as GameObject;

            instance.transform.parent = this.transform;
            // The local position is set again after parenting because Instantiate took placePos as
            // a world position.
            instance.transform.localPosition = placePos;
            instance.transform.localRotation = Quaternion.identity;
            instance.GetComponent<Weight>().Mass = parameters.mass;
            instance.transform.localScale = new Vector3(
                parameters.scale,
                parameters.scale,
                parameters.scale);
            ListOfWeights.Add(instance.GetComponent<Weight>());

            placePos += splitWeight;
        }

        foreach (Weight w in ListOfWeights)
        {
            w.AddWeightCallBack = AddWeight;
            w.RemoveWeightCallBack = RemoveWeight;
        }
    }

    public void ClearSetOfWeights()
    {
        foreach (Weight w in ListOfWeights)
        {
            // Skips entries whose objects were already destroyed.
            if (w != null)
                Destroy(w.gameObject);
        }

        ListOfWeights.Clear();
    }

    public void ClearScalepans()
    {
        // Empties both pans and resets the spawn counts but keeps the weight set.
        SpLeft.ClearList();
        SpRight.ClearList();
        foreach (Weight w in ListOfWeights)
        {
            w.ClearSpawnCount();
        }
    }

    public float DiffEps = 0.0001f;

    public bool IsBalanced()
    {
        return Mathf.Abs(SpLeft.Mass - SpRight.Mass) < DiffEps;
    }

    public bool IsOverload()
    {
        // Overload means the left pan is heavier by at least DiffEps.
        if (IsBalanced())
            return false;

        return SpRight.Mass - SpLeft.Mass < 0;
    }

    void FixedUpdate()
    {
        // The left mass text is rebuilt only when its four-decimal form changes.
        if (leftMassText != String.Format("{0:F4}", SpLeft.Mass))
        {
            leftMassText = String.Format("{0:F4}", SpLeft.Mass);
        }

        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = 1.65f;

        // Outside DiffEps, the target follows a logistic curve of d = left − right,
        // 3.3/(1+e^(−1000d)), so d = 0.001 gives about 2.41 and d = 0.005 about 3.28.
        if (Mathf.Abs(SpLeft.Mass - SpRight.Mass) < DiffEps)
        {
            newAnimTime = 1.65f;
        }
        else
        {
            // min = 0
	        // max = 3.3f
	        // mid = 1.65
            newAnimTime = 3.3f / (1f + Mathf.Exp(-1000f * (SpLeft.Mass - SpRight.Mass)));
        }

        // Eases toward the target by speed × fixedDeltaTime of the gap each step; Play with speed
        // 0 only applies that pose.
        currentAnimTime += (newAnimTime - currentAnimTime) * speed * Time.fixedDeltaTime;

        gameObject.animation["Take 001"].speed = 0;
        gameObject.animation["Take 001"].time = currentAnimTime;

        gameObject.animation.Play("Take 001");
    }
}
