/*
 * Батарейка опыта Эрстеда: при нажатии переворачивается (анимация поворота на 180 градусов),
 * меняя полярность. onStartChange - перед поворотом, onEndChange - после, когда IsPlus уже новый.
 */
using UnityEngine;
using System;
using System.Collections;

public class OerstedMachine2Battery : MonoBehaviour {

    public Action onStartChange = () => { };
    public Action onEndChange = () => { };

    private bool isAnimating = false;

    private bool isPlus = true;
    public bool IsPlus
    {
        get { return isPlus; }
    }

    /// <summary>
    /// При нажатии начинается анимация переворачивания батарейки
    /// </summary>
    void OnMouseUp()
    {
        if (!isAnimating)
        {
            StartCoroutine("Rotation");
        }
    }

    IEnumerator Rotation()
    {
        isAnimating = true;
        onStartChange();
        for (int i = 0; i < 18; i++)
        {
            transform.Rotate(0, 10, 0);
            yield return new WaitForSeconds(0.01f);
        }
        isPlus = !isPlus;
        isAnimating = false;
        onEndChange();
    }
}
