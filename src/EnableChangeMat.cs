/*
 * On enable, swaps materials on every listed MeshRenderer. Each ChangeTargetMat pair is tried in
 * list order, and any slot whose material name contains the pair's origin name is replaced by the
 * pair's target material.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableChangeMat : MonoBehaviour
{
    public List<ChangeTargetMat> changeMats;
    public List<MeshRenderer> targetModel;
    public LB_MobileLightingBoxHelper lightmap;
    public LB_MobileLightingProfile tempProfile;

    void OnEnable()
    {
        if (changeMats != null && changeMats.Count > 0 && targetModel.Count > 0)
        {
            for (int i = 0; i < targetModel.Count; i++)
            {
                if (targetModel[i] == null)
                    continue;
                for (int j = 0; j < changeMats.Count; j++)
                {
                    if (changeMats[j] == null)
                        continue;
                    if (targetModel[i].materials.Length <= 0)
                        continue;
                    // Reading materials gives an array of that renderer's materials, so the edited
                    // array is assigned back below for the swap to take effect.
                    Material[] materials = targetModel[i].materials;
                    for (int k = 0; k < materials.Length; k++)
                    {
                        // This is a substring match, so an instanced name such as "Wood
                        // (Instance)" still matches an origin named "Wood". A later pair can also
                        // replace a slot already swapped by an earlier pair if the names match.
                        if (materials[k].name.Contains(changeMats[j].originMat.name))
                        {
                            materials[k] = changeMats[j].targetMat;
                        }
                    }
                    targetModel[i].materials = materials;
                }
            }
        }
    }
}
/// <summary>
/// Pairs a material to look for, matched by name, with the material that replaces it.
/// </summary>
[System.Serializable]
public class ChangeTargetMat
{
    public Material originMat;
    public Material targetMat;
}
