/*
 * Stage object whose Load and DestroyGameObject do nothing, whose DoFrame always returns state 0,
 * and whose anchor getters each create a new empty GameObject.
 */
using UnityEngine;

class EndGame
{
    public EndGame(GameInstance _gameInstance, TACamera camera, Scratch scratch)
    { }

    public void Load(Transform prevEndAnchor)
    { }

    public int DoFrame()
    {
        return 0;
    }

    public void DestroyGameObject()
    { }

    public Transform GetStartAnchor()
    {
        return new GameObject().transform;
    }
    public Transform GetEndAnchor()
    {
        return new GameObject().transform;
    }
}
