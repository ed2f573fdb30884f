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
		Vector2 vector = new Vector2(sprite.bounds.size.x / base.transform.localScale.x, sprite.bounds.size.y / base.transform.localScale.y);
		GameObject gameObject = new GameObject();
		SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		gameObject.transform.position = base.transform.position;
		spriteRenderer.sprite = sprite.sprite;
		int num = 1;
		// The tile count is the rounded world height. For example, a height of 3 gives the
		// template plus copies one and two steps down.
		int num2 = (int)Mathf.Round(sprite.bounds.size.y);
		while (num < num2)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			gameObject2.transform.position = base.transform.position - new Vector3(0f, vector.y, 0f) * num;
			gameObject2.transform.parent = base.transform;
			num++;
		}
		gameObject.transform.parent = base.transform;
		// Hidden so that only the tiles are drawn.
		sprite.enabled = false;
	}
}
