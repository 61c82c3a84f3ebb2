using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The part prefabs that AirPlaneGenerator builds a plane from, one list per AirPlaneConfig field.
/// Each list is named after its field plus "List", which UIAirPlaneElementsTable reads by name.
/// A config picks a part by its prefab's name.
/// </summary>
public class AirPlanesElementsDatabase : MonoBehaviour
{
	public List<AirPlaneElement> headerList = new List<AirPlaneElement>();
	public List<AirPlaneElement> bodyList = new List<AirPlaneElement>();
	public List<AirPlaneElement> wing_part1List = new List<AirPlaneElement>();
	public List<AirPlaneElement> wing_part2List = new List<AirPlaneElement>();
	public List<AirPlaneElement> tailList = new List<AirPlaneElement>();

	public List<MeshFilter> GetAirPlaneMeshFilterListByAirPlaneConfig(AirPlaneConfig config)
	{
		List<MeshFilter> filters = new List<MeshFilter>();
		foreach (AirPlaneElement element in GetElements(config))
		{
			MeshFilter filter = element.GetMeshFilter();
			if (filter != null) filters.Add(filter);
		}
		return filters;
	}

	public List<MeshRenderer> GetAirPlaneMeshRenderListByAirPlaneConfig(AirPlaneConfig config)
	{
		List<MeshRenderer> renderers = new List<MeshRenderer>();
		foreach (AirPlaneElement element in GetElements(config))
		{
			MeshRenderer mr = element.GetMeshRenderer();
			if (mr != null) renderers.Add(mr);
		}
		return renderers;
	}

	// The chosen parts in a fixed order; a field that names no part is skipped.
	List<AirPlaneElement> GetElements(AirPlaneConfig config)
	{
		List<AirPlaneElement> elements = new List<AirPlaneElement>();
		Add(elements, bodyList, config.body);
		Add(elements, headerList, config.header);
		Add(elements, wing_part1List, config.wing_part1);
		Add(elements, wing_part2List, config.wing_part2);
		Add(elements, tailList, config.tail);
		return elements;
	}

	static void Add(List<AirPlaneElement> elements, List<AirPlaneElement> list, string name)
	{
		if (string.IsNullOrEmpty(name) || list == null) return;

		foreach (AirPlaneElement element in list)
		{
			if (element != null && element.element != null && element.element.name == name)
			{
				elements.Add(element);
				return;
			}
		}
	}
}
