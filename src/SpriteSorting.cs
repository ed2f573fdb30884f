/*
 * Every frame, derives SortingOrder from the object's y position and writes sorting orders onto
 * the renderers and canvases under Root, following Type. In the map scene the order is y rounded.
 * In other scenes it is y times -1000, so lower objects draw in front. Nothing is sorted while
 * Root is null.
 */
using UnityEngine;

public class SpriteSorting : MonoBehaviour
{
	/// <summary>
	/// The sorting order
	/// </summary>
	public int SortingOrder;

	/// <summary>
	/// The type.
	/// </summary>
	public ObjectType Type = ObjectType.NONE;

	/// <summary>
	/// The root transform.
	/// </summary>
	public Transform Root;
    SpriteRenderer[] renderers;

  float tileRatio = 1.5f; // width of the diamond face to the side of the diamond
  float tileAngle = 45; // angle of the top of the diamond
  float tileSize = 5; // size between rows
  float tileHeight = 5; // height
  bool prevState = true;
  bool isFirstTime = true;
  /// <summary>
  /// TreeSet renderers are gathered only once, so renderers added under Root later are not sorted.
  /// </summary>
  void Start()
    {
        if (Type == ObjectType.TreeSet)
        {
            renderers = Root.GetComponentsInChildren<SpriteRenderer>();
        }
    }

	private void Update()
	{
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            // For example, y 2.3 gives 2 here, and -2300 in the other branch. sortingOrder is a
            // 16-bit value, so the -1000 scale stays in range only for y between about -32.7 and
            // 32.7.
            SortingOrder = Mathf.RoundToInt(transform.position.y);
		}
		else
		{
			SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);
		}

		if (Root != null)
		{
			int spriteIndex = 0;
			spriteIndex = SortingOrder;

            if (Type == ObjectType.TreeSet && renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    // Each renderer adds its own truncated y and its position in the list: base
                    // -2300 with a renderer at y 2.6 as the first entry gives -2298.
                    renderers[i].sortingOrder = spriteIndex + (int)renderers[i].gameObject.transform.position.y;
                    renderers[i].sortingLayerName = SupermallConstants.defaultLayer;
                    spriteIndex++;
                }
                // This return skips the fallback for a childless Root. A TreeSet with no cached
                // renderers matches no branch below.
                return;
            }
            else if (Type == ObjectType.SHELF)
            {
                for (int i = 0; i < Root.childCount; i++)
                {
                    // GET SPRITE RENDERER
                    SpriteRenderer spriteRenderer = Root.GetChild(i).GetComponent<SpriteRenderer>();
                    if (spriteRenderer != null)
                    {
                        // The counter is incremented before use, so numbers run from the base plus
                        // 1. Every grandchild uses up a number even when it has neither a renderer
                        // nor a canvas: a renderer child followed by a group of two gives base+1,
                        // +2, +3.
                        spriteIndex++;
                        spriteRenderer.sortingOrder = spriteIndex;
                    }
                    else
                    {
                        Transform child2 = Root.GetChild(i).transform;
                        for (int j = 0; j < child2.childCount; j++)
                        {
                            spriteIndex++;
                            spriteRenderer = child2.GetChild(j).GetComponent<SpriteRenderer>();
                            if (spriteRenderer != null)
                            {
                                spriteRenderer.sortingOrder = spriteIndex;
                            }
                            else
                            {
                                Canvas canvasComponent = child2.GetChild(j).GetComponent<Canvas>();
                                if (canvasComponent != null)
                                {
                                    canvasComponent.sortingOrder = spriteIndex;
                                }
                            }
                        }
                    }

                }
            }
            else if (Type == ObjectType.CUSTOMER)
            {
                // CUSTOMER and BUCKET set the Renderer on this object, not on Root's children.
                GetComponent<Renderer>().sortingOrder = SortingOrder;
            }
            else if (Type == ObjectType.BUCKET)
            {
                GetComponent<Renderer>().sortingOrder = SortingOrder;
            }
            else if (Type == ObjectType.DIRT)
            {
                for (int i = 0; i < Root.childCount; i++)
                {
                    SpriteRenderer spriteRenderer = Root.GetChild(i).GetComponent<SpriteRenderer>();
                    // All DIRT children share one order, 13 above the base.
                    if (spriteRenderer != null)
                        spriteRenderer.sortingOrder = SortingOrder + 13;
                }
            }
            else if (Type != ObjectType.TreeSet)
            {
                // NONE, HERO_BACK and HERO_FRONT give child i the base plus i. The Canvas lookup
                // reads child i of Root.
                for (int i = 0; i < Root.childCount; i++)
                {
                    // GET SPRITE RENDERER
                    SpriteRenderer spriteRenderer = Root.GetChild(i).GetComponent<SpriteRenderer>();
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sortingOrder = SortingOrder + i;
                    }
                    else
                    {
                        Canvas canvasComponent = Root.GetChild(i).GetComponent<Canvas>();
                        if (canvasComponent != null)
                        {
                            canvasComponent.sortingOrder = SortingOrder + i;
                        }
                    }
                }
            }

            // IF THE ROOT HAS NO CHILDREN, UPDATE THE ROOT
            if (Root.childCount == 0)
            {
                // Requires a Renderer on this object when Root has no children.
                GetComponent<Renderer>().sortingOrder = SortingOrder;
            }
		}
	}

    /// <summary>
    /// Unity saves the Type field as the underlying integer, so renumbering these values changes
    /// what objects already saved in the Inspector resolve to.
    /// </summary>
    public enum ObjectType
	{
		NONE = 0,
		SHELF = 1,
		CUSTOMER = 2,
		HERO_BACK = 3,
		HERO_FRONT = 4,
		BUCKET = 5,
		DIRT = 6,
        TreeSet = 7
    }
}
