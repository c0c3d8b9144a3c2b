/*
 * MonoBehaviour base holding a public, inspector-editable list of Vector3 points.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class ParentObj : MonoBehaviour
{
    public List<Vector3> LstPoints;
}
