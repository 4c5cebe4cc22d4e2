/*
 * Turns a target object on or off once a value, reached through a chain of fields or properties,
 * matches an integer preference. Start resolves the source component and walks the chain a single
 * time, keeping the result. Update then compares that kept value with the current preference each
 * frame; the chain is not read again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;

public class SetStateIfVarIsPref : MonoBehaviour
{
    public GameObject objToSet;
    [Tooltip("Find object by name")]
    public string objName;
    public string prefName;
    public string[] varNames;
    public MonoBehaviour obj;

    public bool ignoreIfVarZero;

    public bool invert;

    public bool to;

    private object thing;

    void Start()
    {
        if (objName.Length > 0) {
            // Takes the first MonoBehaviour on the named object, replacing any assigned obj.
            obj = GameObject.Find(objName).GetComponents<MonoBehaviour>()[0];
        }
        if (obj != null) {
            object prop, field;
            object internalObj = obj;
            // Each name is read from the previous step's value, trying the property before the
            // field. A missing name stops the walk and leaves thing null.
            for (int i = 0; i < varNames.Length; i++) {
                prop = internalObj.GetType().GetProperty(varNames[i]);
                field = internalObj.GetType().GetField(varNames[i]);
                if (prop == null && field == null) {
                    Debug.Log("No field or property with name " + varNames[i] + " in object " + internalObj + " was found");
                    return;
                }
                internalObj = prop == null ? internalObj.GetType().GetField(varNames[i]).GetValue(internalObj) : internalObj.GetType().GetProperty(varNames[i]).GetValue(internalObj, null);
            }
            thing = internalObj;
            Debug.Log("thing: " + internalObj + " " + thing);
        } else {
            Debug.Log("Object is null, can't check variable");
        }
    }

    void Update()
    {
        // Acts only while the state differs from the target, so the change happens once, and not
        // when Start found no value.
        if (thing != null && objToSet.activeSelf != to) {
            if (!(ignoreIfVarZero && thing.Equals(0))) {
                // invert flips the test: with thing 3 and preference 3, the object is set only
                // when invert is false.
                if (thing.Equals(PlayerPrefs.GetInt(prefName)) ^ invert) {
                    objToSet.SetActive(to);
                    Debug.Log("Set state to: " + to + " " + thing + " " + PlayerPrefs.GetInt(prefName));
                }
            }
        }
    }
}
