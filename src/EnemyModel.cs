/*
 * Holds an enemy model's scene references and applies changes to them: restarting, pausing,
 * resuming and speeding up the attack particle effect, toggling colliders and the HP bar, and
 * swapping the shader on every listed mesh. SetRendererShader picks normal or hurt shaders per
 * mesh by its Transparent flag, or picks a dissolve shader with its texture. SetShaderAmount then
 * drives that dissolve through the _Amount property.
 */
using UnityEngine;

public class EnemyModel : MonoBehaviour
{
    public Collider[] Colliders;
    public ParticleSystem AttackEff;
    public BillboardObject EnemyHpBar;
    public Transform AimCenter;
    public Animation ModelAnimation;

    [System.Serializable]
    public class MeshElement
    {
        /// <summary>
        /// A transform whose renderer is reshaded, plus a flag that selects the transparent variant
        /// of each shader.
        /// </summary>
        public Transform R;
        public bool      Transparent;
    }
    public MeshElement[] MeshElements;

    public void PlayAttackEff()
    {
        if (AttackEff)
        {
            // Stopping and clearing before Play restarts the effect with no leftover particles
            // from an earlier attack.
            AttackEff.Stop(true);
            AttackEff.Clear(true);
            AttackEff.Play(true);
        }
    }

    public void StopAndClearAttackEff()
    {
        if (AttackEff)
        {
            AttackEff.Stop(true);
            AttackEff.Clear(true);
        }
    }

    public void SetColliderEnable(bool enable)
    {
        foreach (Collider c in Colliders)
        {
            c.enabled = enable;
        }
    }

    public void SetRendererShader(ResourceRecycler.ChangeShaderType type)
    {
        if (type == ResourceRecycler.ChangeShaderType.ToNormal)
        {
			foreach (MeshElement mesh in MeshElements)
			{
				if (mesh.Transparent)
				{
                    // Unity's renderer.material returns a per-object material instance, so the
                    // shader change affects only this enemy.
                    mesh.R.renderer.material.shader = ResourceRecycler.Instance.NormalShaderTransparent;
				}
				else
				{
					mesh.R.renderer.material.shader = ResourceRecycler.Instance.NormalShaderDiffuse;
				}
			}
        }
        else if (type == ResourceRecycler.ChangeShaderType.ToHurt)
        {
			foreach (MeshElement mesh in MeshElements)
			{
				if (mesh.Transparent)
				{
					mesh.R.renderer.material.shader = ResourceRecycler.Instance.HurtShaderTransparent;
					// Hurt shaders get a red _AdjustColor; the ToNormal branch does not touch this
					// property.
					mesh.R.renderer.material.SetColor("_AdjustColor", Color.red);
				}
				else
				{
					mesh.R.renderer.material.shader = ResourceRecycler.Instance.HurtShaderDiffuse;
					mesh.R.renderer.material.SetColor("_AdjustColor", Color.red);
				}
			}
        }
        else if (type == ResourceRecycler.ChangeShaderType.ToLaserDeath)
        {
            foreach (MeshElement mesh in MeshElements)
            {
                // Every mesh gets the same dissolve shader whatever its Transparent flag, with
                // _Amount starting at 0.
                mesh.R.renderer.material.shader = ResourceRecycler.Instance.LaserDeathShader;
                mesh.R.renderer.material.SetFloat("_Amount", 0);
                mesh.R.renderer.material.SetTexture("_DissolveSrc", ResourceRecycler.Instance.LaserDeathTexture);
            }
        }
    }

    public void SetHpBarValue(float value)
    {
        if (EnemyHpBar)
        {
            EnemyHpBar.value = value;
        }
    }

    public void PauseAttackEff()
    {
        if (AttackEff)
        {
            // Pausing only while playing leaves a stopped effect stopped.
            if (AttackEff.isPlaying)
            {
                AttackEff.Pause(true);
            }
        }
    }

    public void ResumeAttackEff()
    {
        if (AttackEff)
        {
            if (AttackEff.isPaused)
            {
                // Resuming clears and restarts the effect rather than continuing it, so particles
                // from before the pause are dropped.
                AttackEff.Clear(true);
                AttackEff.Play(true);
            }
        }
    }

    public void SetAttackEffSpeed(float speed)
    {
        if(AttackEff)
        {
            // GetComponentsInChildren includes AttackEff itself, so the root system and every
            // child system get the speed.
            ParticleSystem[] paticle = AttackEff.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem sys in paticle)
            {
                sys.playbackSpeed = speed;
            }
        }
    }

    public void SetHpBarVisible(bool visible)
    { 
        if (EnemyHpBar)
        {
            this.EnemyHpBar.gameObject.SetActive(visible);
        }
    }

    public void SetShaderAmount(float f)
    {
        foreach (MeshElement mesh in MeshElements)
        {
            // Meant to follow the ToLaserDeath shader swap, where _Amount controls how far the
            // dissolve has gone.
            mesh.R.renderer.material.SetFloat("_Amount", f);
        }
    }
    
}
