using UnityEngine;
using MIRORIA;
using ChapterOne.DefenterAndMaterial;

public class ListItem_MaterialList : MCView
{
}
