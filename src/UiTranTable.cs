/*
 * Builds the training list once by cloning a template row for each skill in SkillsDatabase and
 * stacking the clones downward, 120 units apart, under the template's parent. Every row is
 * refreshed from saved data each time the list is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiTranTable : MonoBehaviour 
{
    public Transform uitrainElement;

    private TrainSkillModel[] skills;

    private List<UiTrainSkillElement> items;

    void Awake()
    {
        items = new List<UiTrainSkillElement>();

        skills = SkillsDatabase.Skills;

        if(skills == null || skills.Length <= 0)
            return;

        for (int i = 0; i < skills.Length; i++)
        {
            var obj = Instantiate(uitrainElement) as Transform;
            
            obj.gameObject.SetActive(true);

            obj.parent = uitrainElement.parent;

            obj.localScale = Vector3.one;

            obj.localRotation = Quaternion.Euler(Vector3.zero);

            // Row i sits at y = -120*i, so the third row is at -240.
            obj.localPosition = new Vector3(0, -120 * i, 0);

            var comp = obj.GetComponent<UiTrainSkillElement>();

            comp.Skill = skills[i];

            items.Add(comp);
        }
    }

    void OnEnable()
    {
        items.ForEach(obj =>
        {
            obj.ResetData();
        });
    }
}
