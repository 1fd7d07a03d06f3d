/*
 * Plain data holder: one text string plus four float position and size rates.
 */
using UnityEngine;
using System.Xml.Serialization;

public class TextField
{
    public float pos_rate_x;
    public float pos_rate_y;
    public float size_rate_w;
    public float size_rate_h;
    public string text;
}
