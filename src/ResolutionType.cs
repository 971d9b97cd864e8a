/*
 * Three resolution size categories, little, mid and big, valued 0 to 2.
 */
using UnityEngine;

public enum ResolutionType
{
    little,mid,big
}
