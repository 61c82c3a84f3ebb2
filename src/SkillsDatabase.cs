/*
 * Lazily supplies one SkillsDatabase. It looks for an existing one in the scene and otherwise
 * instantiates GamingController.controller.skillsDatabase, then caches the result; Skills returns
 * that instance's skills array.
 */
using UnityEngine;

public class SkillsDatabase : MonoBehaviour {

    private static SkillsDatabase m_instance;

    public GameObject skillsDatabaseGameObject;
    public TrainSkillModel[] skills;

    public static SkillsDatabase database
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(SkillsDatabase)) as SkillsDatabase;
            }
            if (m_instance == null)
            {
                GameObject g = Instantiate(GamingController.controller.skillsDatabase) as GameObject;
                m_instance = g.GetComponent<SkillsDatabase>();
                Debug.Log("Could not locate an SkillsDatabase object. SkillsDatabase was Generated Automaticly.");
            }
            return m_instance;
        }
    }

    void OnApplicationQuit()
    {
        // Clears the static cache on quit so a later lookup searches again.
        m_instance = null;
    }

    public static TrainSkillModel[] Skills
    {
        get
        {
            return database.skills;
        }
    }
}
