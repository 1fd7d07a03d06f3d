/*
 * A popup that shows one message and closes itself once Update has added up WindowDuration
 * seconds, 1.2 by default.
 */
using UnityEngine;
using TMPro;

public class AlertWindow : PopWindow
{
	public TMP_Text msgText;
	private float m_ExistTime = 0;
	[System.NonSerialized]
	public float WindowDuration = 1.2f;

	public override void Start()
	{
		base.Start();
	}

	public void SetText(string msg)
	{
		msgText.text = msg;
	}

	void Update()
	{
		m_ExistTime += Time.deltaTime;
		if (m_ExistTime >= WindowDuration)
		{
			Close();
		}
	}
}
