using UnityEngine;

// Token: 0x0200001C RID: 28
public class ColorChanger : MonoBehaviour
{
	// Token: 0x0600007E RID: 126 RVA: 0x00003967 File Offset: 0x00001B67
	private void Start()
	{
		// Fetched again in OnEnable so the reference is set before any handler runs, whichever
		// callback fires first.
		this.text = base.GetComponent<TMPro.TextMeshProUGUI>();
	}

	// Token: 0x0600007F RID: 127 RVA: 0x00003967 File Offset: 0x00001B67
	private void OnEnable()
	{
		this.text = base.GetComponent<TMPro.TextMeshProUGUI>();
	}

	// Token: 0x06000080 RID: 128 RVA: 0x000005B4 File Offset: 0x000003B4
	private void Update()
	{
	}

	// Token: 0x06000081 RID: 129 RVA: 0x0000397A File Offset: 0x00001B7A
	public void OnQuit()
	{
		// The three handlers only swap the label color; nothing restores it, so each event must
		// set its own color.
		this.text.color = this.disabledColor;
	}

	// Token: 0x06000082 RID: 130 RVA: 0x0000398D File Offset: 0x00001B8D
	public void OnHover()
	{
		this.text.color = this.hoverColor;
	}

	// Token: 0x06000083 RID: 131 RVA: 0x000039A0 File Offset: 0x00001BA0
	public void OnPress()
	{
		this.text.color = this.activeColor;
	}

	// Token: 0x04000039 RID: 57
	private TMPro.TextMeshProUGUI text;

	// Token: 0x0400003A RID: 58
	public Color disabledColor;

	// Token: 0x0400003B RID: 59
	public Color hoverColor;

	// Token: 0x0400003C RID: 60
	public Color activeColor;
}
