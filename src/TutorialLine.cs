/*
 * Empty MCView subclass that declares no members of its own.
 */
using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

public class TutorialLine : MCView
{

}
