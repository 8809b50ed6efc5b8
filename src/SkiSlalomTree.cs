/*
 * Keeps a tree drawn correctly against an overlapping skier. On trigger enter and on every stay,
 * the tree's base height is compared with the skier's position. The tree is then sorted 5 orders
 * above the skier's SortingGroup or back to its own default order, and exit restores the default.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SkiSlalomTree : MonoBehaviour {
    public SortingGroup sortingGroup;

    public Transform bottom;

    private SortingGroup playerSortingGroup;

    private int defaultSortingOrder;

    // Use this for initialization
    private void Start ()
    {
        defaultSortingOrder = sortingGroup.sortingOrder;
    }
	
	private void OnTriggerEnter2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        // Only colliders whose transform carries a SkiSlalomPlayer change the order, and all
        // others are ignored.
        if (player)
        {
            playerSortingGroup = player.transform.GetComponent<SortingGroup>();

            // Skier above the tree's base means the tree stands in front of him, so it is drawn 5
            // orders above the player.
            if (bottom.position.y < player.transform.position.y)
            {
                sortingGroup.sortingOrder = playerSortingGroup.sortingOrder + 5;
            }
            else
            {
                sortingGroup.sortingOrder = defaultSortingOrder;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        if (player)
        {
            playerSortingGroup = player.transform.GetComponent<SortingGroup>();

            // Rechecking on every stay lets the order flip as the skier crosses the tree's base
            // line mid-overlap.
            if (bottom.position.y < player.transform.position.y)
            {
                sortingGroup.sortingOrder = playerSortingGroup.sortingOrder + 5;
            }
            else
            {
                sortingGroup.sortingOrder = defaultSortingOrder;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        if (player)
        {
            // Restores the order recorded in Start so the tree does not stay raised after the
            // skier leaves.
            sortingGroup.sortingOrder = defaultSortingOrder;
        }
    }
}
