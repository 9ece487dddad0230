/*
 * Adds procedural rotation to chosen Spine bones of a character whose parent has a
 * FlightControlled component. Start resolves the bone names and hooks UpdateBones onto the
 * skeleton's UpdateLocal callback. While flying with the character's special off, the head follows
 * the average of its own and its parent's z rotation. The limbs follow a scaled-down share of the
 * parent's NewRotation, and every bone is shifted by its inspector offset.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

  public class DynamicAnimation : MonoBehaviour {
    private SkeletonAnimation skeletonAnimation;
    private UnityEngine.SkeletonBone bone;

    [SpineBone]
    public string HeadBone;
    [SpineBone]
    public string UpperArm_Back;
    [SpineBone]
    public string UpperArm_Front;
    [SpineBone]
    public string UpperLeg_Back;
    [SpineBone]
    public string UpperLeg_Front;

    public bool HeadAnimation = true;
    public float HeadAnimationOffset = -190;
    public bool ArmAnimation = true;
    public float ArmAnimationOffset = 40;
    public bool LegAnimation = true;
    public float LegAnimationOffset = 125;

    private FlightControlled parentCharacter;
    private Bone Head_Bone;
    private Bone UpperArmBack_Bone;
    private Bone UpperArmFront_Bone;
    private Bone UpperLegBack_Bone;
    private Bone UpperLegFront_Bone;
    public Vector3 relative;
    public Vector3 parentRot;

		// Use this for initialization
		void Start () {
      parentCharacter = GetComponentInParent<FlightControlled>();
      if (parentCharacter == null) return; // the same model stands in the town, where no pilot flies it
      SkeletonAnimation skeletonAnim = GetComponent<SkeletonAnimation>();
      Skeleton skeleton = skeletonAnim.Skeleton;
      Head_Bone = skeleton.FindBone(HeadBone);
      UpperArmBack_Bone = skeleton.FindBone(UpperArm_Back);
      UpperArmFront_Bone = skeleton.FindBone(UpperArm_Front);
      UpperLegBack_Bone = skeleton.FindBone(UpperLeg_Back);
      UpperLegFront_Bone = skeleton.FindBone(UpperLeg_Front);
		  skeletonAnim.UpdateLocal += new UpdateBonesDelegate(UpdateBones);
		}

    private void UpdateBones(ISkeletonAnimation s) {
      if (!parentCharacter.characterSpecial.IsOn && (parentCharacter.flightState == FlightControlled.Flight_States.flight)) {
          if (HeadAnimation) {
            UpdateHead();
          }
          if (ArmAnimation) {
            UpdateArms();
          }
          if (LegAnimation) {
            UpdateLegs();
          }
      }
    }

    private void UpdateHead() {
      relative = transform.eulerAngles;
      parentRot = parentCharacter.transform.eulerAngles;
      // DeltaAngle maps each angle into -180 to 180 before averaging. For example, own z 350 gives
      // -10 and parent z 20 gives 20, so the average is 5, and adding -190 gives -185, inside the
      // clamp.
      float newRotation = (Mathf.DeltaAngle(0f, relative.z) + Mathf.DeltaAngle(0f, parentRot.z))/2 + HeadAnimationOffset;
      newRotation = Mathf.Clamp(newRotation, -360f, 0f);
      Head_Bone.Rotation = newRotation;
    }

    private void UpdateArms() {
      // Dividing NewRotation by different amounts staggers the limbs. NewRotation 30 gives back
      // arm 50 and front arm 52 with the default offset of 40.
      UpperArmBack_Bone.Rotation = parentCharacter.NewRotation/3 + ArmAnimationOffset;
      UpperArmFront_Bone.Rotation = parentCharacter.NewRotation/2.5f + ArmAnimationOffset;
    }

    private void UpdateLegs() {
      // With NewRotation 30 and offset 125, the back leg gets 132.5 and the front leg 134.375.
      UpperLegBack_Bone.Rotation = parentCharacter.NewRotation/4 + LegAnimationOffset;
      UpperLegFront_Bone.Rotation = parentCharacter.NewRotation/3.2f + LegAnimationOffset;
    }
  }
