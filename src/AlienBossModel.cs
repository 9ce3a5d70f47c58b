/*
 * Holds scene references for an alien boss model: body effect transforms plus the particle systems
 * for its death and its appearance.
 */
using UnityEngine;

public class AlienBossModel : EnemyModel
{
    public Transform[] BodyEff;

    public ParticleSystem DeadEff;

    public ParticleSystem ShowEff;
}
