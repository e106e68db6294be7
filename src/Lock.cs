/*
 * Plain value type holding a name, a target name, a level and ID.
 */
using UnityEngine;

public struct Lock {
    public string name;
    public string targetName;
    public int level;
    public int ID;
}
