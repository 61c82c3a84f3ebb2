/*
 * Holds the player's saved data: an array of hangar models and the UserDocument. Each is loaded
 * from xDataPrefs on first access, and defaults are created if nothing is stored. From each hangar
 * model it builds an inactive preview plane under the controller by instantiating the body item,
 * equipping the parts, applying the material and removing the equipment components. Changing the
 * selected plane, rebuilding it or saving the document calls PlaneProperties.Reflash so the stats
 * are recomputed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamingController : MonoBehaviour 
{
	private static GamingController m_instance;

	public GameObject				planePartsDatabase;
	
	public GameObject				skillsDatabase;
	
	GameObject						databaseInstance;
	
	/// <summary>
	/// Empty hangar slots are null. An array loaded from storage keeps its saved length, which may
	/// differ from MaxPlaneHangarModel.
	/// </summary>
	HangarModel[]					planeHangarModel;
	
	UserDocument					userDocument;
	
	public int						MaxPlaneHangarModel			=				3;	
	
	/// <summary>
	/// -1 means not yet worked out. The CurrentPlayUsingPlane getter fills it in.
	/// </summary>
	int								currentPlayUsingPlane						=				-1;
	
	GameObject[]					planeHangars;
	
	public static GamingController controller 
	{	
		get 
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(GamingController)) as GamingController;		
			}
			
			if (m_instance == null)
			{
				GameObject go = new GameObject("GamingController");
				m_instance = go.AddComponent(typeof(GamingController)) as GamingController;	
				Debug.Log("Could not locate an GamingController object. GamingController was Generated Automaticly.");
			}
			
			return m_instance;
		}
	}
	
	void OnApplicationQuit()
	{
		m_instance			=			null;
	}
	
	/// <summary>
	/// When nothing is stored, slot 0 gets a default hangar with four parts, marked for play, and
	/// the other slots stay null. The getter saves that default array (SavePlaneHangarModels) with the
	/// starter parts, so both are built once.
	/// </summary>
	public static HangarModel[] PlaneHangarModel
	{
		get
		{
			if(controller.planeHangarModel == null)
			{
				xDataPrefs.GetClassInstance<HangarModel[]>("Hangars", ref controller.planeHangarModel);
				
				if(controller.planeHangarModel == null)
				{
					controller.planeHangarModel						=				new HangarModel[controller.MaxPlaneHangarModel];
					
					controller.planeHangarModel[0]					=							new HangarModel();
					
					PlanePartModel bladeModel						=				new PlanePartModel();
					
					bladeModel.partID								=				65541;
					
					PlanePartModel frontFeatherModel				=				new PlanePartModel();
					
					frontFeatherModel.partID						=				65551;
					
					PlanePartModel leftPetalModel					=				new PlanePartModel();
					
					leftPetalModel.partID							=				65547;
					
					PlanePartModel rightPetalModel					=				new PlanePartModel();
					
					rightPetalModel.partID							=				65555;
					
					// Relies on a new HangarModel already having at least four PlaneParts slots.
					controller.planeHangarModel[0].PlaneParts[0]	=								bladeModel;
					
					controller.planeHangarModel[0].PlaneParts[1]	=								frontFeatherModel;
					
					controller.planeHangarModel[0].PlaneParts[2]	=								leftPetalModel;
					
					controller.planeHangarModel[0].PlaneParts[3]	=								rightPetalModel;
					
					controller.planeHangarModel[0].PlaneBodyID		=								0;
					
					controller.planeHangarModel[0].IsUsingForPlay	=								true;
					
					// A separate list of eight part models is stored under "PlaneParts". The
					// hangar itself does not use it.
					List<PlanePartModel> models						=						new List<PlanePartModel>();
					
					PlanePartModel bladeModel2						=				new PlanePartModel();
					
					bladeModel2.partID								=				131073;
					
					PlanePartModel frontFeatherModel2				=				new PlanePartModel();
					
					frontFeatherModel2.partID						=				131076;
					
					PlanePartModel leftPetalModel2					=				new PlanePartModel();
					
					leftPetalModel2.partID							=				131083;
					
					PlanePartModel rightPetalModel2					=				new PlanePartModel();
					
					rightPetalModel2.partID							=				131088;
					
					models.Add(bladeModel2);
					
					models.Add(frontFeatherModel2);
					
					models.Add(leftPetalModel2);
					
					models.Add(rightPetalModel2);
					
					PlanePartModel bladeModel3						=				new PlanePartModel();
					
					bladeModel3.partID								=				65540;
					
					PlanePartModel frontFeatherModel3				=				new PlanePartModel();
					
					frontFeatherModel3.partID						=				65553;
					
					PlanePartModel leftPetalModel3					=				new PlanePartModel();
					
					leftPetalModel3.partID							=				65546;
					
					PlanePartModel rightPetalModel3					=				new PlanePartModel();
					
					rightPetalModel3.partID							=				65559;
					
					models.Add(bladeModel3);
					
					models.Add(frontFeatherModel3);
					
					models.Add(leftPetalModel3);
					
					models.Add(rightPetalModel3);
					
					xDataPrefs.SetClassInstance<List<PlanePartModel>>("PlaneParts", models);
					
					SavePlaneHangarModels();
				}
			}
			
			return controller.planeHangarModel;
		}
	}
	
	/// <summary>
	/// On first access, it instantiates the parts database object, builds a preview for every
	/// non-null hangar model, and then destroys the database object.
	/// </summary>
	public static GameObject[] PlaneHangars
	{
		get
		{
			if(controller.planeHangars == null)
			{
				if(controller.databaseInstance == null)
				{
					controller.databaseInstance					=				Instantiate(controller.planePartsDatabase) as GameObject;
				}
			
				// The array is assigned before the loop because CreatePlaneHangars(int) reads
				// PlaneHangars again. With the field still null, that call would enter this branch
				// once more.
				controller.planeHangars							=				new GameObject[PlaneHangarModel.Length];
			
				for(int i										=				0; i < PlaneHangarModel.Length; i++)
				{
					if(PlaneHangarModel[i] == null)
					{
						continue;
					}
				
					CreatePlaneHangars(i);
				}
			
				Destroy(controller.databaseInstance);
			}
			
			return controller.planeHangars;
		}
	}	
	
	public static int CurrentPlayUsingPlane
	{
		get
		{
			// Picks the first hangar marked IsUsingForPlay. If none is marked, it falls back to
			// slot 0, which must hold a hangar.
			if(controller.currentPlayUsingPlane == -1)
			{
				for(int i			=			0; i < PlaneHangarModel.Length; i++)
				{
					if(PlaneHangarModel[i] == null)
					{
						continue;
					}
					
					if(PlaneHangarModel[i].IsUsingForPlay)
					{
						controller.currentPlayUsingPlane		=			i;
						
						break;
					}
				}
				
				if(controller.currentPlayUsingPlane == -1)
				{
					controller.currentPlayUsingPlane			=			0;
					
					PlaneHangarModel[0].IsUsingForPlay			=			true;
				}
			}
			
			return controller.currentPlayUsingPlane;
		}
		
		// Only stores the index and marks the stats stale. IsUsingForPlay flags on the hangars are
		// left as they are.
		set
		{
			controller.currentPlayUsingPlane					=			value;
			
			PlaneProperties.Reflash();
		}
	}
	
	/// <summary>
	/// A newly created document is saved at once.
	/// </summary>
	public static UserDocument Document
	{
		get
		{
			if(controller.userDocument == null)
			{
				xDataPrefs.GetClassInstance<UserDocument>("UserDocument", ref controller.userDocument);
				
				if(controller.userDocument == null)
				{
					controller.userDocument				=				new UserDocument();
					
					SaveUserDocument();
				}
			}
			
			return controller.userDocument;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}		

	/// <summary>
	/// Replaces the preview at this index with a fresh build. If that hangar is the one selected
	/// for play, the stats are marked stale.
	/// </summary>
	public static void CreatePlaneHangars(int index)
	{
		int i										=								index;
		
		if(PlaneHangars[i] != null)
		{
			PlaneHangars[i].SetActive(true);
			
			DestroyImmediate(PlaneHangars[i]);
			
			PlaneHangars[i]							=								null;
		}
		
		PlaneHangars[i]								=								CreatePlaneHangars(PlaneHangarModel[i]);
		
		if(CurrentPlayUsingPlane == i)
		{
			PlaneProperties.Reflash();
		}
	}
	
	/// <summary>
	/// Returns null when PlaneBodyID matches no item. Otherwise it copies the body item's
	/// attachment, removes its EquipItems and AirPlaneDragRotation components, empties every
	/// attachment point, and equips each part at its saved quality.
	/// </summary>
	public static GameObject CreatePlaneHangars(HangarModel hm)
	{
		GameObject go								=								null;
		
		InvBaseItem baseItem						=								InvDatabase.FindByID(hm.PlaneBodyID);
		
		if(baseItem == null)
		{
			return go;
		}
		
		GameObject body									=								Instantiate(baseItem.attachment) as GameObject;
			
		DestroyImmediate(body.GetComponent<EquipItems>());// 装备物品
			
		DestroyImmediate(body.GetComponent<AirPlaneDragRotation>());// 拖动Rotation
		
		InvEquipment equipment						=								body.GetComponent<InvEquipment>();
		
		int materialId								=								hm.PlaneMaterialID;
			
		Material material							=								null;
			
		// The first material whose id matches is used. With no match, material stays null.
		foreach(InvGameMaterial im					in								baseItem.materials)// 遍历baseItem上的所有装备材料
		{
			if(im.id								==								materialId)// 如果材料ID等当前ID
			{
				material							=								im.material;// 获取材料
				break;
			}
		}		
		
		InvAttachmentPoint[] attachmentPoints		=								body.GetComponentsInChildren<InvAttachmentPoint>();// 获取body上的所有装备挂点
			
		foreach(InvAttachmentPoint point			in								attachmentPoints)// 遍历挂点
		{
			point.Attach(null);//卸下装备
		}
		
		// Null part slots are skipped.
		foreach(PlanePartModel model				in								hm.PlaneParts)
		{
			if(model								==								null)
			{
				continue;
			}
				
			InvBaseItem partItem					=								InvDatabase.FindByID(model.partID);
				
			InvGameItem gameItem					=								new InvGameItem(model.partID, partItem);
				
			gameItem.quality						=								model.quanlty;
				
			equipment.Equip(gameItem);
		}
			
		equipment.ChangeRendererMaterial(material);
			
		// The equipment and attachment point components are removed after use, so the result is
		// only a model.
		DestroyImmediate(equipment);

		foreach(InvAttachmentPoint point			in								attachmentPoints)// 遍历挂点
		{
			DestroyImmediate(point);
		}
			
		// Left inactive. Callers decide when to show it.
		body.SetActive(false);
			
		go											=											body;
				
		body.transform.parent						=				controller.transform;
		
		// Called only after all parts are equipped.
		hm.ResetPlaneStats();
		
		return go;
	}
	
	/// <summary>
	/// Combines every MeshFilter under body, including inactive ones and body's own, into one new
	/// mesh using each filter's world matrix, then puts material on body's renderer, adding a
	/// MeshFilter or MeshRenderer if missing.
	/// </summary>
	public static void CombineMeshAndMaterial(GameObject body, Material material)
	{
		List<MeshFilter> filters					=					new List<MeshFilter>(body.GetComponentsInChildren<MeshFilter>(true));
				
		List<CombineInstance> combines				=					new List<CombineInstance>();
			
		foreach(MeshFilter filter					in					filters)
		{
			CombineInstance ci						=					new CombineInstance();
			
			ci.mesh									=					filter.sharedMesh;
			
			ci.transform							=					filter.gameObject.transform.localToWorldMatrix;
			
			combines.Add(ci);
		}
			
		MeshFilter mf								=					body.GetComponent<MeshFilter>();
			
		if(mf						==					null)
		{
			mf										=					body.AddComponent<MeshFilter>();	
		}
			
		mf.mesh										=					new Mesh();
			
		mf.mesh.CombineMeshes(combines.ToArray());
			
		for(int i									=					body.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(body.transform.GetChild(i).gameObject);
		}
			
		Renderer rd									=					body.renderer;
			
		if(rd										==					null)
		{
			rd										=					body.AddComponent<MeshRenderer>();
		}
			
		rd.sharedMaterial							=					material;
	}

	// Use this for initialization
	public void Start () 
	{
	}
	
	public static void SavePlaneHangarModels()
	{
		xDataPrefs.SetClassInstance<HangarModel[]>("Hangars", controller.planeHangarModel);
	}
	
	/// <summary>
	/// Reflash comes first so changed skill levels reach the stats.
	/// </summary>
	public static void SaveUserDocument()
	{
		PlaneProperties.Reflash();
		xDataPrefs.SetClassInstance<UserDocument>("UserDocument", Document);
	}
	
	/// <summary>
	/// Does not clear other hangars' IsUsingForPlay, save the array, or build the preview.
	/// </summary>
	public static void NewPlaneHangarModel(int index)
	{
		PlaneHangarModel[index]						=				new HangarModel();
		
		PlaneHangarModel[index].IsUsingForPlay		=				true;
		
		CurrentPlayUsingPlane						=				index;
	}
	
	/// <summary>
	/// Returns null when hm is null. Unlike PlaneHangars, it leaves the database instance alive
	/// after building.
	/// </summary>
	public static GameObject CreateOtherPlane(int id, HangarModel hm)
	{
		GameObject go = null;
		
		if(hm != null)
		{
			if(controller.databaseInstance == null)
			{
				controller.databaseInstance					=				Instantiate(controller.planePartsDatabase) as GameObject;
			}
	
			go											=				CreatePlaneHangars(hm);
		}
		
		return go;
	}
}
