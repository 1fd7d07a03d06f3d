/*
 * Declares an enum with two values, None and ShakeScale; None is the default zero value.
 */
using UnityEngine;
using DG.Tweening;

public enum BAT { None, ShakeScale }
