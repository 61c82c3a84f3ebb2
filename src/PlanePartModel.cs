/*
 * Data-contract record of an owned plane part: item ID, stack count and quality.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Xml.Serialization;

[System.Serializable]
[DataContract]
public class PlanePartModel {

	[DataMember] //ItemID
	public int partID = 1;

	[DataMember] //堆叠
	public int count = 1;

	[DataMember]
    private int _quality;  //品质
    /// <summary>
    /// Only the int field is serialized; this property converts it to and from the quality enum.
    /// </summary>
    [IgnoreDataMember]
    public InvGameItem.Quality quanlty { get { return (InvGameItem.Quality)_quality; } set { _quality = (int)value; } }

}
