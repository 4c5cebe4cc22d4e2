/*
 * Hides this object at Start when a value, reached through a chain of public field or property
 * names on a component, equals val. The component is the first MonoBehaviour on the object found
 * by objName, or the inspector-set obj when objName is empty.
 */
using UnityEngine;
using System.Reflection;
using System;

public class DisableIfVarIs : MonoBehaviour
{
    [Tooltip("Find object by name")]
    public string objName;
    public string[] varNames;
    public MonoBehaviour obj;
    public int val;

    void Start()
    {
        if (objName.Length > 0)
        {
            obj = GameObject.Find(objName).GetComponents<MonoBehaviour>()[0];
        }
        if (obj != null)
        {
            object prop;
            object field;
            object nextObj = obj;
            // Each name is looked up on the runtime type of the previous result, e.g.
            // {"data","score"} reads obj.data.score. A missing name logs a message and returns
            // without hiding the object.
            for(int i = 0; i < varNames.Length; i++)
            {
                prop = nextObj.GetType().GetProperty(varNames[i]);
                field = nextObj.GetType().GetField(varNames[i]);
                if (prop == null && field == null)
                {
                    Debug.Log("No field or property with name " + varNames[i] + " in object " + nextObj + " was found");
                    return;
                }
                // When a property and a field share the name, the property is read.
                nextObj = prop == null ? nextObj.GetType().GetField(varNames[i]).GetValue(nextObj) : nextObj.GetType().GetProperty(varNames[i]).GetValue(nextObj, null);
            }
            // Equals against a boxed int matches only an int value, so a float or long member
            // never equals val.
            if (nextObj.Equals(val))
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.Log("Object is null, can't check variable");
        }
    }
}
