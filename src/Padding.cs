/*
 * Serializable set of four float margins: left, right, bottom, top.
 */
using System;
using UnityEngine;
[Serializable]
public class Padding
{
    public float left,right,bottom,top;
}
