using UnityEngine;

/// <summary>
/// An empty animator state behaviour that handles none of the state callbacks.
/// </summary>
public class TestBeha : StateMachineBehaviour {

}
