/*
 * Turns the dragon's current state into Animator bool parameters. A caller sets DragonAimation and
 * then calls ChnageAnimation, which raises the one bool that matches that state. resetAllstates
 * clears the bools for idle, fly, takeoff, glide and walk. The other bools, once raised, stay true
 * until something else clears them. Enum values and parameter strings must match the Animator's
 * parameters by name, and two of the names differ from their enum values.
 */
using UnityEngine;

public class DragonAnimationCotroller : MonoBehaviour
{
    public enum AnimStates
    {
        idle,
        fly,
        takeoff,
        landing,
        gliding,
        walk,
        landattack,
        firebreath,
        landDeath,
        flyingDeath,
        fallToGround,
        landBreath,
        levelcompletionfirebreath,
    }

    /// <summary>
    /// Only ChnageAnimation reads this state, so setting it alone changes nothing on screen.
    /// </summary>
    public AnimStates DragonAimation;
    public Animator DragonAnimatior;
    public DragonController dragonController;

    // Use this for initialization
    void Start()
    {
        // Starts idle, but no bool is raised until ChnageAnimation runs.
        DragonAimation = AnimStates.idle;
    }

    /// <summary>
    /// The field holds one value, so at most one SetBool(true) runs per call. It never lowers a
    /// bool; callers reset first.
    /// </summary>
    public void ChnageAnimation()
    {
        if (this.DragonAimation == AnimStates.idle)
        {
            // animation for  idle
            DragonAnimatior.SetBool("idle", true);
         
        }

        if (this.DragonAimation == AnimStates.fly)
        {
            //  animation for fly
            DragonAnimatior.SetBool("fly", true);
        }

        if (this.DragonAimation == AnimStates.takeoff)
        {
            // animation for takeoff 
            DragonAnimatior.SetBool("takeoff", true);
        }

        if (this.DragonAimation == AnimStates.landing)
        {
            // animation for landing
            DragonAnimatior.SetBool("landing", true);
        }

        // The Animator parameter is named glide, not gliding.
        if (this.DragonAimation == AnimStates.gliding)
        {
            //animation for gliding
            DragonAnimatior.SetBool("glide", true);
        }

        if (this.DragonAimation == AnimStates.walk)
        {
            // animation for walk
            DragonAnimatior.SetBool("walk", true);
        }

        if (this.DragonAimation == AnimStates.landattack)
        {
            // animation for landattack
            DragonAnimatior.SetBool("landattack", true);
        }

        if (this.DragonAimation == AnimStates.firebreath)
        {
            // animation for firebreath 
            DragonAnimatior.SetBool("firebreath", true);
        }

        if (this.DragonAimation == AnimStates.landDeath)
        {
            // animation for landDeath 
            DragonAnimatior.SetBool("landDeath", true);
        }

        if (this.DragonAimation == AnimStates.flyingDeath)
        {
            // animation for flyingDeath 
            DragonAnimatior.SetBool("flyingDeath", true);
        }

        if (this.DragonAimation == AnimStates.fallToGround)
        {
            // animation for fallToGround 
            DragonAnimatior.SetBool("fallToGround", true);
        }

        if (this.DragonAimation == AnimStates.landBreath)
        {
            // animation for landBreath 
            DragonAnimatior.SetBool("landBreath", true);
        }

        // This parameter name differs in case and wording from the enum value.
        if (this.DragonAimation == AnimStates.levelcompletionfirebreath)
        {
            // animation for level completion fire breath 
            DragonAnimatior.SetBool("LevelCompletionBreath", true);
        }

    }

    /// <summary>
    /// Death, fall, breath, attack and landing bools are untouched here, so a death state stays
    /// raised through later resets.
    /// </summary>
    public void resetAllstates()
    {
        DragonAnimatior.SetBool("idle", false);
        DragonAnimatior.SetBool("fly", false);
        DragonAnimatior.SetBool("takeoff", false);
        DragonAnimatior.SetBool("takeoff", false);
        DragonAnimatior.SetBool("glide", false);
        DragonAnimatior.SetBool("walk", false);

    }
}
