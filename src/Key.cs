/*
 * Plain value type holding a name, a level and an integer ID.
 */
using UnityEngine;

public struct Key {
    public string name;
    public int level;
    public int ID;
}
