/*
 * Sets up a GridLayoutGroup in one call and reorders its children randomly. Shuffling works on
 * sibling order: a run of child indexes is permuted, and the children at those indexes are moved
 * one by one to the front or the back of the sibling list, which the grid then lays out in that
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

[RequireComponent(typeof(GridLayoutGroup))]
public class CustomGridLayoutGroup : UIElement
{
    GridLayoutGroup _gridLayoutGroup;
    [SerializeField]
    Vector2 _cellSize = new Vector2(100.0f, 100.0f);
    [SerializeField]
    Vector2 _spacing = default(Vector2);

    public GridLayoutGroup gridLayoutGroup
    {
        get
        {
            if(_gridLayoutGroup == null)
            {
                _gridLayoutGroup = GetComponent<GridLayoutGroup>();
            }

            return _gridLayoutGroup;
        }
    }

    public void Init(Vector2 cellSize, Vector2 spacing, GridLayoutGroup.Axis startAxis, GridLayoutGroup.Constraint constraint, int constraintCount = 1)
    {
        _cellSize = cellSize;
        _spacing = spacing;

        gridLayoutGroup.constraint = constraint;
        gridLayoutGroup.constraintCount = constraintCount;
        gridLayoutGroup.cellSize = _cellSize;
        gridLayoutGroup.spacing = _spacing;
        gridLayoutGroup.startAxis = startAxis;
    }

    public void Shuffle()
    {
        var max = transform.childCount;
        ExecuteShuffle(0, max, true);
    }

    public void ShuffleFirst(int number)
    {
        ExecuteShuffle(0, number, false);
    }

    public void ShuffleLast(int number)
    {
        var max = transform.childCount;
        ExecuteShuffle(max - number, number, true);
    }

    void ExecuteShuffle(int startIndex, int amount, bool last)
    {
        var idList = new List<int>();

        for(var i = startIndex; i < startIndex + amount; i++)
        {
            idList.Add(i);
        }

        var rnd = new Random();
        // Sorting by a fresh random key for each element yields a random permutation of the
        // indexes.
        idList = idList.OrderBy(x => rnd.Next()).ToList();

        var rectList = new List<RectTransform>();

        // Transforms are collected before any move, because each sibling move changes the indexes
        // of the others.
        foreach(var id in idList)
        {
            rectList.Add(transform.GetChild(id) as RectTransform);
        }

        foreach(var rect in rectList)
        {
            // Example with children A B C D: ShuffleLast(2) drawing [3, 2] moves D and then C to
            // the end, giving A B D C; ShuffleFirst moves each to the front, so the final order is
            // the draw reversed.
            if (last)
            {
                rect.SetAsLastSibling();
            }
            else
            {
                rect.SetAsFirstSibling();
            }
        }
    }

    public T[] GetChildren<T>() where T : UIElement
    {
        return GetComponentsInChildren<T>();
    }
}
