using System;
using System.Collections;
using UnityEngine;

public class SpawnAndReleaseSpikes_CircleVersion : MonoBehaviour
{
	public SpawnAndReleaseSpikes_CircleVersion.SpikeType myType;
	
	[Range(0f, 2f)]
	public float NoOfObstaclesPerUnit = 1f;
	
	public float constantVal = 1f;
	
	public GameObject spikesPrefab;
	
	private ArrayList allTheSpikes;
	
	public bool isPause;
	
	private void Start()
	{
		float num = base.transform.localScale.x;
		float num2 = 6.2831855f * num;
		int num3 = (int)(num2 * this.NoOfObstaclesPerUnit);
		this.allTheSpikes = new ArrayList();
		int num4 = 0;
		int num5 = 0;
		while (num4 < 360 && num3 > 0)
		{
			if (!this.isPause)
			{
				float x = Mathf.Cos((float)num4 * Mathf.Deg2Rad);
				float y = Mathf.Sin((float)num4 * Mathf.Deg2Rad);
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.spikesPrefab);
				gameObject.transform.parent = base.transform;
				gameObject.transform.localPosition = new Vector3(x * this.constantVal, y * this.constantVal, 0f);
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, (float)num4));
				this.allTheSpikes.Add(gameObject);
			}
			num4 += Mathf.Max(1, 360 / num3);
			num5++;
		}
	}
	
	public void OnEnable()
	{
		PlayerControllerM.OnPaused += this.PauseSpikes;
		PlayerControllerM.OnUnPaused += this.UnPauseSpikes;
	}
	
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -= this.PauseSpikes;
		PlayerControllerM.OnUnPaused -= this.UnPauseSpikes;
	}
	
	private void PauseSpikes()
	{
		this.isPause = true;
	}
	
	private void UnPauseSpikes()
	{
		this.isPause = false;
	}
	
	private void PlayButtonClicked()
	{
	}
	
	public enum SpikeType
	{
		NORMAL,
		RAYCASTER
	}
}
