/*
 * Runs a chase animation over a list of light objects. Play switches every light off and starts a
 * Lighting chain that turns one more light on at each 0.2 s step. Stop cancels the chain and
 * leaves every light on. currentInvoke holds the pending call so that either entry point can
 * cancel it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MallFloor2ToyMachineLight : MonoBehaviour 
{
    [SerializeField] private List<GameObject> lightList;

    private const float delay = 0.2f;
    private int index;

    private IEnumerator currentInvoke;

    private void OnDestroy()
    {
        KillInvoke();
    }

    public void Play()
    {
        // Play always starts from all lights off, with one chain running.
        KillInvoke();
        Reset(false);
        Lighting();
    }

    public void Stop()
    {
        KillInvoke();
        Reset(true);
    }

    void Lighting()
    {
        // With 3 lights, the steps light 0, 1 and 2. The 4th step finds index 3, switches every
        // light off and resets the index to -1, so nothing lights on that step. The 5th step
        // starts again at 0.
        index++;
        if (index >= lightList.Count)
        {
            Reset(false);
        }

        if (index > -1)
        {
            lightList[index].SetActive(true);
        }

        currentInvoke = InvokeHelper.Invoke(Lighting, delay);
    }

    void Reset(bool isActive)
    {
        for (int i = 0; i < lightList.Count; i++)
        {
            lightList[i].SetActive(isActive);
        }
        index = -1;
    }

    void KillInvoke()
    {
        if (currentInvoke != null)
        {
            InvokeHelper.CancelInvoke(currentInvoke);
        }
    }
}
