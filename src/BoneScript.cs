/*
 * Inspector-assigned Transform slots for eleven body segments of a rig, from head and torso
 * through arms and pelvis to legs; the component itself has no behaviour.
 */
using UnityEngine;

public class BoneScript : MonoBehaviour {

    public Transform boneHead;
    public Transform boneTorse;
    public Transform boneLeftFore;
    public Transform boneLeftBi;
    public Transform boneRightFore;
    public Transform boneRightBi;
    public Transform bonePelvis;
    public Transform boneRightThigh;
    public Transform boneRightShin;
    public Transform boneLeftShin;
    public Transform boneLeftThigh;

}
