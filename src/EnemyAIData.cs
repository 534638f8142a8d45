/*
 * A ScriptableObject, made from the asset menu, that holds ten AiData weighted combo tables under
 * one enemy AI asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy AI", menuName = "Data/AI/Enemy AI")]
public class EnemyAIData : ScriptableObject
{
    public AiData comboRange1;
    public AiData comboRange2;
    public AiData comboRange3;
    public AiData comboRange4;
    public AiData comboInATGetHit;
    public AiData comboInATHit;
    public AiData comboInATMiss;
    public AiData comboInATBlock;
    public AiData comboInATNormal;
    public AiData NearCombo;
}
