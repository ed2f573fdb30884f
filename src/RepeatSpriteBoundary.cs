/*
 * On Awake, replaces one sprite with a vertical column of copies. A template placed at this
 * object's position is cloned once for each extra tile, stepping down by the sprite's unscaled
 * height. All tiles become children of this object, and then the original renderer is hidden.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour
{
	private SpriteRenderer sprite;

	private void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
		// Dividing the world bounds by scale gives the sprite's unscaled size, and its y value is
		// the step between tiles.
		Vector2 unscaledSize = new Vector2(sprite.bounds.size.x / base.transform.localScale.x, sprite.bounds.size.y / base.transform.localScale.y);
		GameObject template = new GameObject();
		SpriteRenderer spriteRenderer = template.AddComponent<SpriteRenderer>();
		template.transform.position = base.transform.position;
		spriteRenderer.sprite = sprite.sprite;
		int copy = 1;
		// The tile count is the rounded world height. For example, a height of 3 gives the
		// template plus copies one and two steps down.
		int tileCount = (int)Mathf.Round(sprite.bounds.size.y);
		while (copy < tileCount)
		{
			GameObject tile = Object.Instantiate(template);
			tile.transform.position = base.transform.position - new Vector3(0f, unscaledSize.y, 0f) * copy;
			tile.transform.parent = base.transform;
			copy++;
		}
		template.transform.parent = base.transform;
		// Hidden so that only the tiles are drawn.
		sprite.enabled = false;
	}
}
