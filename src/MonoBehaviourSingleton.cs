/*
 * Adds nothing to Analytics.MonoSingleton; game singletons derive from this name.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : Analytics.MonoSingleton<T> where T : MonoBehaviour
{
}
