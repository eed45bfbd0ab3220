using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000015 RID: 21
public static class Collider2DExtensions
{
	// Token: 0x06000050 RID: 80 RVA: 0x00002F56 File Offset: 0x00001156
	public static void TryUpdateShapeToAttachedSprite(this PolygonCollider2D collider)
	{
		Collider2DExtensions.UpdateShapeToSprite(collider, collider.GetComponent<SpriteRenderer>().sprite);
	}

	// Token: 0x06000051 RID: 81 RVA: 0x00002F70 File Offset: 0x00001170
	public static void UpdateShapeToSprite(this PolygonCollider2D collider, Sprite sprite)
	{
		if (collider != null && sprite != null)
		{
			// Sizes the collider to the sprite's physics shape count before each path is written
			// by index.
			collider.pathCount = sprite.GetPhysicsShapeCount();
			List<Vector2> list = new List<Vector2>();
			for (int i = 0; i < collider.pathCount; i++)
			{
				// One buffer is reused, so it must be cleared before each shape is read into it.
				list.Clear();
				sprite.GetPhysicsShape(i, list);
				collider.SetPath(i, list.ToArray());
			}
		}
	}
}
