using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Head and body meshes of the minion characters, indexed by HeadType and BodyType.
/// </summary>
public class MinionHeroesController : MonoBehaviour
{
    public List<Mesh> HeadList = new List<Mesh>();
    public List<Mesh> BodyList = new List<Mesh>();
}
