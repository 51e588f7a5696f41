/*
 * Drives an articulated machine from joystick input. Each frame, Skidder_Tigercat walks its
 * serialized lists and updates the moving joints, the pistons, the parts that face a target and
 * the saw blades, in that order. A MovingPart rotates a joint by an input axis and snaps it to its
 * minimum or maximum angle near a limit, raising OnAngleMin or OnAngleMax with its name.
 * GameLogicState uses those events for hooking and cutting. Blades start and stop on saw events
 * matched by name, and the blade parents and hook point are exposed for attaching trees.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MovingPart
{
    [Header ("Part Options")]
    public Transform part;
    /// <summary>
    /// Degrees per second at full stick deflection. It is multiplied by the axis value and the
    /// frame time.
    /// </summary>
    public float speedAngle;
    public axisOfRotation current_axis;
    
    [Header ("Limit options")]
    public bool isLimited;
    public float minAngle;
    public float maxAngle;
    /// <summary>
    /// Snap window in degrees. Within this distance of a limit, input toward that limit sets the
    /// angle to the limit instead of rotating.
    /// </summary>
    public float limitCondition;
    
    [Header ("Input options")] 
    public string InputAxesName;
    
    [Header ("Action options")]
    public string PartName;

    public enum axisOfRotation
    {
        axis_x,
        axis_y,
        axis_z
    }
    /// <summary>
    /// Holds the last input read. It is only used inside UpdatePart.
    /// </summary>
    private float axisValue;

    /// <summary>
    /// Returns at once when no input axis name is set. Input between -0.5 and 0.5 is ignored as a
    /// dead zone. Example with minAngle 0, maxAngle 60 and limitCondition 5: at 57 degrees,
    /// positive input gives DeltaAngle(57,60)=3, which is inside the window, so the angle is set to
    /// 60 and OnAngleMax fires. At 30 degrees the part simply rotates by
    /// speedAngle*axisValue*deltaTime. With isLimited false, the part always rotates and raises no
    /// events.
    /// </summary>
    public void UpdatePart() 
    {
        if (InputAxesName == string.Empty)
        {
            return;
        }
        axisValue = CnControls.CnInputManager.GetAxis (InputAxesName);
        
        float deltaToMin = 0;
        float deltaToMax = 0;
        float conditionJoyToActiveMin = 0.5f;
        
        if (axisValue != 0)
        {
            // The nonzero check above is already covered by this ±0.5 test. Together they form the
            // dead zone.
            if (axisValue >= conditionJoyToActiveMin || axisValue <= -conditionJoyToActiveMin)
            {
                switch (current_axis)
                {
                    case axisOfRotation.axis_x:
                        // DeltaAngle returns the signed shortest difference in the range
                        // -180..180, so an angle read back as 350 still compares as 0 against a
                        // limit of -10.
                        deltaToMin = Mathf.DeltaAngle(part.localRotation.eulerAngles.x, minAngle); // close to min angle
                        deltaToMax = Mathf.DeltaAngle(part.localRotation.eulerAngles.x, maxAngle); // close to max angle 
                        if (axisValue > 0 && isLimited && deltaToMax < limitCondition && deltaToMax > -limitCondition)
                        {
                            // The snap and the event happen only while the read-back angle differs
                            // from the limit. The other two Euler angles are kept as read.
                            if (part.localEulerAngles.x != maxAngle)
                            {
                                part.localEulerAngles = new Vector3 (maxAngle, part.localRotation.eulerAngles.y, part.localRotation.eulerAngles.z);
                                // With an empty PartName, the joint snaps without raising the
                                // event.
                                if (!PartName.Equals(string.Empty))
                                { 
                                    ActionsManager.OnAngleMax(PartName, part);
                                }
                            }		
                        }else if(axisValue < 0 && isLimited && deltaToMin < limitCondition && deltaToMin > - limitCondition)
                            {
                                if (part.localEulerAngles.x != minAngle)
                                {
                                    part.localEulerAngles = new Vector3 (minAngle, part.localRotation.eulerAngles.y, part.localRotation.eulerAngles.z);
                                    if (!PartName.Equals(string.Empty))
                                    {
                                        ActionsManager.OnAngleMin(PartName, part);
                                    }    
                                }
                            }
                            else
                        {
                            // Reached outside the snap window, or when moving away from a limit.
                            // Transform.Rotate defaults to local space, so this turns the part
                            // about its own X axis.
                            part.Rotate (new Vector3(1, 0, 0), speedAngle * axisValue * Time.deltaTime);
                               
                        }
                        break;
                    // Works like the X case, using the Y Euler angle and the local Y axis.
                    case axisOfRotation.axis_y:
                        
                        deltaToMin = Mathf.DeltaAngle(part.localRotation.eulerAngles.y, minAngle);
                        deltaToMax = Mathf.DeltaAngle(part.localRotation.eulerAngles.y, maxAngle);
                        if (axisValue > 0 && isLimited && deltaToMax < limitCondition && deltaToMax > -limitCondition)
                        {
                            if (part.localEulerAngles.y != maxAngle)
                            {
                                part.localEulerAngles = new Vector3 (part.localRotation.eulerAngles.x, maxAngle, part.localRotation.eulerAngles.z);
                                if (!PartName.Equals(string.Empty))
                                {
                                    ActionsManager.OnAngleMax(PartName, part);
                                }    
                            }
                        }
                        else
                        if (axisValue < 0 && isLimited && deltaToMin < limitCondition && deltaToMin > -limitCondition)
                        {
                            if (part.localEulerAngles.y != minAngle)
                            {
                                part.localEulerAngles = new Vector3 (part.localRotation.eulerAngles.x, minAngle, part.localRotation.eulerAngles.z);
                                if (!PartName.Equals(string.Empty))
                                {
                                    ActionsManager.OnAngleMin(PartName, part);
                                }    
                            }
                        }
                        else
                        {
                            part.Rotate (new Vector3(0, 1, 0), speedAngle * axisValue * Time.deltaTime);
                        }
                        break;
                    case axisOfRotation.axis_z:
                        // Logs the part's angles every frame this case runs with input beyond the
                        // dead zone.
                        Debug.Log ("AT START [" + part.name + "] xyz: " + part.localRotation.eulerAngles);
                        // When the Z angle reads exactly 0, the limits are checked against the Y
                        // angle while rotation still happens about Z. Otherwise the Z angle is
                        // used for both.
                        if (part.localRotation.eulerAngles.z == 0)
                        {
                              deltaToMin = Mathf.DeltaAngle(part.localRotation.eulerAngles.y, minAngle);
                              deltaToMax = Mathf.DeltaAngle(part.localRotation.eulerAngles.y, maxAngle);
                              if (axisValue > 0 && isLimited && deltaToMax < limitCondition && deltaToMax > -limitCondition)
                              {
                                  if (part.localEulerAngles.y != maxAngle)
                                  {
                                      part.localEulerAngles = new Vector3 (part.localRotation.eulerAngles.x, maxAngle, part.localRotation.eulerAngles.z);
                                      if (!PartName.Equals(string.Empty))
                                      {
                                          ActionsManager.OnAngleMax(PartName, part);
                                      }    
                                  }
                              }
                              else
                              if (axisValue < 0 && isLimited && deltaToMin < limitCondition && deltaToMin > -limitCondition)
                              {
                                  if (part.localEulerAngles.y != minAngle)
                                  {
                                      part.localEulerAngles = new Vector3 (part.localRotation.eulerAngles.x, minAngle, part.localRotation.eulerAngles.z);
                                      if (!PartName.Equals(string.Empty))
                                      {
                                          ActionsManager.OnAngleMin(PartName, part);
                                      }    
                                  }
                              }
                              else
                              {
                                  Debug.Log ("ROTATE: " + part.localRotation.eulerAngles.y);
                                  part.Rotate (new Vector3(0, 0, 1), speedAngle * axisValue * Time.deltaTime);
                              }
                        }
                        else
                        {
                              // Same snap-or-rotate logic as the other axes, applied to the Z
                              // Euler angle.
                              deltaToMin = Mathf.DeltaAngle(part.localRotation.eulerAngles.z, minAngle);
                              deltaToMax = Mathf.DeltaAngle(part.localRotation.eulerAngles.z, maxAngle);
                              if (axisValue > 0 && isLimited && deltaToMax < limitCondition && deltaToMax > -limitCondition)
                              {
                                  if (part.localEulerAngles.z != maxAngle)
                                  {
                                      part.localEulerAngles = new Vector3 (part.localRotation.eulerAngles.x, part.localRotation.eulerAngles.y, maxAngle);
                                      if (!PartName.Equals(string.Empty))
                                      {
                                          ActionsManager.OnAngleMax(PartName, part);
                                      }    
                                  }
                              }
                              else
                              if (axisValue < 0 && isLimited && deltaToMin < limitCondition && deltaToMin > -limitCondition)
                              {
                                  if (part.localEulerAngles.z != minAngle)
                                  {
                                      part.localEulerAngles = new Vector3 (part.localRotation.eulerAngles.x, part.localRotation.eulerAngles.y, minAngle);
                                      if (!PartName.Equals(string.Empty))
                                      {
                                          ActionsManager.OnAngleMin(PartName, part);
                                      }    
                                  }
                              }
                              else
                              {
                                  Debug.Log ("ROTATE: " + part.localRotation.eulerAngles.z);
                                  part.Rotate (new Vector3(0, 0, 1), speedAngle * axisValue * Time.deltaTime);
                              }
                        }
                        break;
                }
            }
        }
    }


}

[System.Serializable]
public class Piston {
    /// <summary>
    /// Used only in the setup error message.
    /// </summary>
    public string pistonName;
    public Transform part;
    public Transform pos1;
    public Transform pos2;

    public bool updatePistonSize;
    public MovingPart.axisOfRotation axisToRotate;

    public List<ActivePistonPart> activePistonParts;
    
    /// <summary>
    /// Aims the part's forward axis at pos2 once, called from Start, without the null checks that
    /// UpdatePiston makes.
    /// </summary>
    public void Init()
    {
        part.LookAt (pos2);
    }
    
    /// <summary>
    /// Needs part, pos1 and pos2. If any of them is missing, it logs an error every frame instead
    /// of updating.
    /// </summary>
    public void UpdatePiston()
    {
        if (part && pos1 && pos2)
        {
            if (updatePistonSize)
            {
                // Length is the distance between the two ends.
                float dist = Vector3.Distance (pos1.position, pos2.position);
                // Example: ends at (0,0,0) and (0,0,4) give an X scale of 4 and a position of
                // (0,0,2).
                part.localScale = new Vector3 (dist, part.localScale.y, part.localScale.z);
                part.position = (pos1.position + pos2.position) / 2;
            } 
            // Each case calls the same LookAt toward pos2.
            switch (axisToRotate)
            {
              case MovingPart.axisOfRotation.axis_x:
                  part.LookAt (pos2);    
                  break;
              case MovingPart.axisOfRotation.axis_y:
                  part.LookAt (pos2);
                  break;
              case MovingPart.axisOfRotation.axis_z:
                  part.LookAt (pos2);
                  break;
            }

            // Attached line renderers are refreshed after the piston moves, so they use this
            // frame's end positions.
            if (activePistonParts.Count > 0)
            {
                foreach (ActivePistonPart activePistonPart in activePistonParts)
                {
                    activePistonPart.UpdatePart();
                }
            }
            
        } else
        {
            Debug.LogError (pistonName + " not setuped correctly!!!");
        }
    }
}

[System.Serializable]
public class ActivePistonPart {
    public LineRenderer line;
    public Transform pos1;
    public Transform pos2;

    /// <summary>
    /// Sets the line's two points to the current world positions of pos1 and pos2, and does nothing
    /// when any reference is missing.
    /// </summary>
    public void UpdatePart()
    {
        if (line && pos1 && pos2)
        {
            Vector3[] positions = new Vector3[2];
            positions [0] = pos1.position;
            positions [1] = pos2.position;
            line.SetPositions (positions);
        }
    }
}

[System.Serializable]
public class PartAlwaysLookOneDirection {
    public Transform part;
    public Transform objectToLook;
    
    public bool copy_pos_x;
    public bool copy_pos_y;
    public bool copy_pos_z;

    [Header ("Fixed rotation")]
    public bool fixedRotation;
    /// <summary>
    /// Degrees used by the fixed-rotation override, limited to 0..360 in the Inspector.
    /// </summary>
    [Range (0, 360)]
    public float rotation;
    public MovingPart.axisOfRotation axis;
    
    /// <summary>
    /// Moves the target, not the part. Each axis whose copy flag is set takes the part's own
    /// coordinate, then the part looks at the adjusted target. Example: with the part at (0,2,0),
    /// the target at (5,7,1) and only copy_pos_y set, the target moves to (5,2,1), level with the
    /// part, so LookAt turns the part only horizontally.
    /// </summary>
    public void UpdatePart()
    {

        // Only z gets an initial value here. x and y are assigned in every branch below.
        float x, y, z = 0;
        
        if (copy_pos_x)
        {
            x = part.position.x;
        }
        else
        {
            x = objectToLook.position.x;
        }

        if (copy_pos_y)
        {
            y = part.position.y;
        }
        else
        {
            y = objectToLook.position.y;
        }

        if (copy_pos_z)
        {
            z = part.position.z;
        }
        else
        {
            z = objectToLook.position.z;
        }
        
        // Writes back to objectToLook, so the target transform itself is moved every frame.
        objectToLook.position = new Vector3(x, y, z);
        part.LookAt (objectToLook);
        
        // After LookAt, one angle can be forced to the fixed value. X and Y are set as world Euler
        // angles and Z as a local one.
        if (fixedRotation)
        {
            switch (axis)
            {
                case MovingPart.axisOfRotation.axis_x:
                    part.eulerAngles = new Vector3 (rotation, part.eulerAngles.y, part.eulerAngles.z);
                    break;
                case MovingPart.axisOfRotation.axis_y:
                    part.eulerAngles = new Vector3 (part.eulerAngles.x, rotation, part.eulerAngles.z);
			break;
                case MovingPart.axisOfRotation.axis_z:
                    Debug.Log(part.localEulerAngles);
                    part.localEulerAngles = new Vector3 (part.localEulerAngles.x, part.localEulerAngles.y, rotation);
                    break;
            }
        }
    }

}

/// <summary>
/// One saw blade. While it is on, UpdateBlade turns the blade about its axis each frame; a cut tree
/// is carried on bladeParent.
/// </summary>
[System.Serializable]
public class RotatingPart {
    public string bladeName;
    public Transform bladeParent;
    public Transform blade;
    public float speed;
    public MovingPart.axisOfRotation axis;

    /// <summary>
    /// Changed only by TurnOnBlade and TurnOffBlade, which the saw events reach through
    /// findAndStartBlade and findAndStopBlade.
    /// </summary>
    bool isOn;

    public void TurnOnBlade()
    {
        isOn = true;
    }

    public void TurnOffBlade()
    {
        isOn = false;
    }

    /// <summary>
    /// While the blade is on, spins it at speed degrees per second about the chosen local axis.
    /// Nothing happens while it is off.
    /// </summary>
    public void UpdateBlade()
    {
        if (isOn)
        {
            switch (axis)
            {
                case MovingPart.axisOfRotation.axis_x:
                    blade.Rotate (new Vector3(1, 0, 0), speed * Time.deltaTime);
                    break;
                case MovingPart.axisOfRotation.axis_y:
                    blade.Rotate (new Vector3(0, 1, 0), speed * Time.deltaTime);
                    break;
                case MovingPart.axisOfRotation.axis_z:
                    blade.Rotate (new Vector3(0, 0, 1), speed * Time.deltaTime);
                    break;
            }
        }
    }
}

/// <summary>
/// GameLogicState gets this component from the selected car to read hookedTreePosition and to find
/// blade parents.
/// </summary>
public class Skidder_Tigercat : MonoBehaviour {
    [Header ("Joi Settings")]
    public bool isLeftJoiAxisHorizontal;
    public bool isLeftJoiAxisVertical;
    
    public bool isRightJoiAxisHorizontal;
    public bool isRightJoiAxisVertical;
    
    [Header ("Other Settings")]
    
    public List<MovingPart> parts;

    public List<Piston> pistons;

    public List<PartAlwaysLookOneDirection> oneDirectionParts;

    public List<RotatingPart> blades;

    /// <summary>
    /// Attachment point for hooked logs. When it is unset, a log is parented to the moving part
    /// that reached its maximum.
    /// </summary>
    public Transform hookedTreePosition;
    
    // Use this for initialization
    void Start () 
    {
        // An empty parts list only logs an error, and setup continues. The moving parts get one
        // input pass before the pistons are aimed.
        if (parts.Count == 0)
        {
            Debug.LogError ("You fogot set up Moving parts!!");
        }
        foreach (MovingPart part in parts) 
        {
            part.UpdatePart ();
        }
        if (pistons.Count != 0)
        {
            foreach (Piston piston in pistons)
            {
                piston.Init ();
            }
        }
        // Start runs once per component, so activating this car again later through ChangeCar does
        // not reapply these locks.
        GUIManager.Instance.LockJoiStick(isLeftJoiAxisHorizontal, isLeftJoiAxisVertical, GUIManager.Instance.leftJoi);
        GUIManager.Instance.LockJoiStick(isRightJoiAxisHorizontal, isRightJoiAxisVertical, GUIManager.Instance.rightJoi);
    }	
    
    // Update is called once per frame
    void Update () 
    {
        // Input is this class's own method, not UnityEngine.Input, and holds all the per-frame
        // work.
        Input ();
    }

    void OnEnable()
    {
        Subscribe();
    }

    void OnDisable()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Subscribed only while enabled. Because ChangeCar deactivates the cars that were not chosen,
    /// only the active car's blades respond to saw events.
    /// </summary>
    void Subscribe()
    {
        ActionsManager.SawIsOn += findAndStartBlade;
        ActionsManager.SawIsOff += findAndStopBlade;
    }

    void Unsubscribe()
    {
        ActionsManager.SawIsOn -= findAndStartBlade;
        ActionsManager.SawIsOff -= findAndStopBlade;

    }    

    /// <summary>
    /// Order matters: the joints rotate first, the pistons and facing parts then follow the new
    /// joint poses, and the blades spin last.
    /// </summary>
    void Input()
    {
        
        foreach (MovingPart part in parts)
        {
            part.UpdatePart();
        }

        if (pistons.Count != 0)
        {
            foreach (Piston piston in pistons)
            {
                piston.UpdatePiston();
            }
        }

        if (oneDirectionParts.Count != 0)
        {
            foreach (PartAlwaysLookOneDirection oneDirectionPart in oneDirectionParts)
            {
                oneDirectionPart.UpdatePart();
            }
        }
        
        if (blades.Count != 0)
        {
            foreach (RotatingPart blade in blades)
            {
                blade.UpdateBlade();
            }
        }
    }

    /// <summary>
    /// Stops only the first blade whose name matches. An unknown name does nothing.
    /// </summary>
    public void findAndStopBlade(string bladeName)
    {
        foreach (RotatingPart blade in blades)
        {
            if (blade.bladeName == bladeName)
            {
                blade.TurnOffBlade();
                break;
            }
        }
    }

    /// <summary>
    /// Starts only the first blade whose name matches, so a duplicate name leaves later blades
    /// still.
    /// </summary>
    public void findAndStartBlade(string bladeName)
    {
        foreach (RotatingPart blade in blades)
        {
            if (blade.bladeName == bladeName)
            {
                blade.TurnOnBlade();
                break;
            }
        }
    }
    
    /// <summary>
    /// Returns the first matching blade that has a parent set. A matching blade without one is
    /// skipped and the search continues, returning null when none qualifies.
    /// </summary>
    public Transform findBladeParent(string bladeName)
    {
        foreach (RotatingPart blade in blades)
        {
            if (blade.bladeName == bladeName)
            {
                if (blade.bladeParent)
                {
                    return blade.bladeParent;
                }
            }
        }

        return null;
    }
}
