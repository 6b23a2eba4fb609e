/*
 * Inspector-editable step: element types and a build count to finish (default five).
 */
using UnityEngine;

[System.Serializable]
public class TutorialElementStep {

  public ElementType[] elementTypes;
  public int buildCountToFinish = 5;
}
