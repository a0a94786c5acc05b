/*
 * ScriptableObject type whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class LayoutSettingsBase : ScriptableObject
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
