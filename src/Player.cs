/*
 * Keeps the one current Player in Instance, with its state, Movement or UI, changed through
 * SwitchState.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player Instance;

    public enum State { Movement, UI }
    public State CurrentState = State.Movement;

    void Awake()
    {
        Instance = this;
    }

    public void SwitchState(State state)
    {
        CurrentState = state;
    }
}
