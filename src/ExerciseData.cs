/*
 * One exercise, holding its id, its level part type and its content blocks.
 */
using UnityEngine;
using AppContent;

public struct ExerciseData
{
    public string id;
    public LevelPartType type;
    public ContentData[] content;
}
