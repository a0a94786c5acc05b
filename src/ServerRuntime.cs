/*
 * Empty MonoBehaviour that gives ServerManager an object to run coroutines on.
 */
using UnityEngine;

public class ServerRuntime : MonoBehaviour 
{
}
