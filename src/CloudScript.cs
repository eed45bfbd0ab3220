using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000008 RID: 8
public class CloudScript : MonoBehaviour, ISaloObject
{
	// Token: 0x04000009 RID: 9
	public bool isSaved;

	// Token: 0x17000002 RID: 2
	// (get) Token: 0x0600001E RID: 30 RVA: 0x00002504 File Offset: 0x00000704
	public string ClassSaveName
	{
		get
		{
			return "CloudScript";
		}
	}

	// Token: 0x17000003 RID: 3
	// (get) Token: 0x0600001F RID: 31 RVA: 0x0000251D File Offset: 0x0000071D
	public SerializableGUID GUID
	{
		get
		{
			return base.GetComponent<SaloGUID>().FindLocal(this);
		}
	}

	// Token: 0x06000020 RID: 32 RVA: 0x00002530 File Offset: 0x00000730
	private void Start()
	{
		base.StartCoroutine(this.SetPosition());
	}

	// Token: 0x06000021 RID: 33 RVA: 0x00002540 File Offset: 0x00000740
	private IEnumerator SetPosition()
	{
		// The short real-time wait lets the camera settle first; real time keeps it running when
		// the time scale is zero.
		yield return new WaitForSecondsRealtime(0.1f);
		// A loaded cloud keeps its saved flag, so only a fresh cloud records the camera x here.
		if (!this.isSaved)
		{
			this.cameraPosX = Camera.main.transform.position.x;
			this.isSaved = true;
		}
		yield break;
	}

	// Token: 0x06000022 RID: 34 RVA: 0x00002550 File Offset: 0x00000750
	private void Update()
	{
		// While dialogue is open, unscaled time keeps clouds drifting even if the game clock is
		// paused.
		if (Singleton<GameHandler>.Instance.IsDialogueOpen())
		{
			base.transform.Translate(new Vector2(0.5f, 0f) * this.speed * Time.unscaledDeltaTime);
		}
		else
		{
			base.transform.Translate(new Vector2(0.5f, 0f) * this.speed * Time.deltaTime);
		}
		// Wraps a cloud that passes 30 units right of the camera back to 30 units left, so it
		// loops in a 60-unit band.
		if (base.transform.position.x > Camera.main.transform.position.x + 30f)
		{
			base.transform.position = new Vector3(Camera.main.transform.position.x - 30f, base.transform.position.y, base.transform.position.z);
		}
	}

	// Token: 0x06000023 RID: 35 RVA: 0x00002634 File Offset: 0x00000834
	private void LateUpdate()
	{
		// Shifts the cloud by the camera's x movement since last frame, so clouds follow the
		// camera; e.g. camera 10 to 12 moves the cloud +2.
		if (this.isSaved && Camera.main.transform.position.x - this.cameraPosX != 0f)
		{
			base.transform.position = new Vector3(base.transform.position.x + (Camera.main.transform.position.x - this.cameraPosX), base.transform.position.y, base.transform.position.z);
			this.cameraPosX = Camera.main.transform.position.x;
		}
	}

	// Token: 0x06000024 RID: 36 RVA: 0x000026E0 File Offset: 0x000008E0
	public bool Load(SaloHelper reader)
	{
		return reader.DefaultLoadComponent();
	}

	// Token: 0x06000025 RID: 37 RVA: 0x000005B4 File Offset: 0x000003B4
	public void Initialize(SaloHelper reader)
	{
	}

	// Token: 0x06000026 RID: 38 RVA: 0x000005B4 File Offset: 0x000003B4
	public void Initialize()
	{
	}

	// Token: 0x06000027 RID: 39 RVA: 0x000026F7 File Offset: 0x000008F7
	public void Save(SaloHelper writer)
	{
		writer.DefaultSaveComponent();
	}

	// Token: 0x0400000A RID: 10
	public float speed;

	// Token: 0x0400000B RID: 11
	private float cameraPosX;
}
