/*
 * Flips a flag on each call and fires the matching UnityEvent. State starts true, so the first
 * ToggleList fires OnToggleEventOff, the second fires OnToggleEventOn, and so on alternately.
 */
using UnityEngine;
using UnityEngine.Events;
using DRATEREX.Town.Core;


namespace DRATEREX.Town.Mall
{
    public class ObjectListToggle : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent OnToggleEventOn = new UnityEvent();

        [SerializeField]
        private UnityEvent OnToggleEventOff = new UnityEvent();

        private bool State = true;

        public void ToggleList()
        {
            State = !State;

            if(State)
            {
                OnToggleEventOn.Invoke();
            }
            else
            {
                OnToggleEventOff.Invoke();
            }
        }
    }
}
