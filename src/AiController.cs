/*
 * Steers a computer-driven car each physics step over a field of tiles. FixedUpdate gathers the
 * MapManager tiles that lie within ViewR on the ground plane. It splits them into a narrow forward
 * cone and side counts, then measures the nearest dropping tile and the farthest intact tile
 * ahead. From those it picks a jump or a steering value for CarController, but only while
 * GameManager reports play and the car touches ground.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Random = UnityEngine.Random;



public class AiController : MonoBehaviour
{

    /// <summary>
    /// Distances are world units; ViewR bounds the tile search, and the others are thresholds
    /// compared against 3D distances in FixedUpdate.
    /// </summary>
    public float ViewR = 30;
    public float minJumpDistance = 10;
    public float minRotationDistance = 20;
    public float maxRectDistance = 30;
    public float footDistance = 5f;

    CarController carController;

    /// <summary>
    /// Rebuilt every step from tiles within 20 degrees of the heading and farther than
    /// footDistance, then sorted nearest first.
    /// </summary>
    List<Transform> faceViews = new List<Transform>();
    List<Transform> rightViews = new List<Transform>();
    List<Transform> leftViews = new List<Transform>();
    List<Transform> viewTrans = new List<Transform>();
    private MapItem targetMapItem;

    void Start()
    {
        carController = GetComponent<CarController>();

    }



    Vector2 temp_from;
    Vector2 temp_to;
    /// <summary>
    /// Ignores height, so a tile counts when it is within ViewR horizontally whatever its y.
    /// </summary>
    void findNear()
    {
        viewTrans.Clear();
        MapManager.instance.MapItemTrans.ForEach((itemTrans) =>
        {
            var distance = this.getDistanceXZ(itemTrans);
            if (distance < ViewR)
            {
                viewTrans.Add(itemTrans);
            }
        });
    }

    /// <summary>
    /// Time.time before which another jump is refused; each jump pushes it one second ahead.
    /// </summary>
    float nextCanJumpTime = 0;
    void FixedUpdate()
    {
        if(!GameManager.instance || !GameManager.instance.IsPlaying ){
			return;
		}
		
		// A car that has fallen to y -3 or lower is handed to GameManager for removal and gets no
		// more steering.
		if(transform.position.y <=-3){
			GameManager.instance.RemoveCar(this.gameObject);
			return;
		}
		
        if (!carController.GetGroundHit())
        {
            return;
        }
		
		
        findNear();

        var from = new Vector2(transform.forward.x, transform.forward.z);
        var to = new Vector2();
        float leftTileCount = 0;
        float rightTileCount = 0;
        faceViews.Clear();
        viewTrans.ForEach((view_trans) =>
        {

            var distance = Vector3.Distance(view_trans.position, this.transform.position);

            var dir = view_trans.position - this.transform.position;
            to.Set(dir.x, dir.z);
            var angle = Vector2.Angle(from, to);
            // Tiles within footDistance of the car are ignored by both the cone and the side
            // counts.
            if (distance > footDistance)
            {
                if (angle < 20)
                {
                    faceViews.Add(view_trans);
                }
                else
                {
                    var mapItem = view_trans.GetComponent<MapItem>();
                    if (angle > 10 && angle < 135 && !mapItem.isPlaying())
                    {
                        if (Vector3.Cross(transform.forward, view_trans.position).y > 0)
                        {
                            // Only intact tiles off to the side are counted.
                            rightTileCount += 1;

                        }
                        else
                        {
                            leftTileCount += 1;
                        }
                    }
                }
            }
        });
        // Sorting nearest first lets the next loop take the first dropping tile it meets as the
        // nearest one.
        faceViews.Sort(sortDistance);


        // 99999 means no dropping tile ahead. farthestIntactDistance stays 0 when no intact tile
        // lies ahead.
        float nearestDropDistance = 99999f;
        float farthestIntactDistance = 0;

        for (var i = 0; i < faceViews.Count; i++)
        {
            var view_trans = faceViews[i];
            var mapItem = view_trans.GetComponent<MapItem>();

            var distance = Vector3.Distance(view_trans.position, transform.position);
            if (mapItem.isPlaying())
            {
                // Only the first dropping tile is kept; dropping tiles at 8 and 15 give 8.
                if (nearestDropDistance == 99999f)
                    nearestDropDistance = distance;
            }
            else
            {
                if (distance > farthestIntactDistance)
                    farthestIntactDistance = distance;
            }
        }

        float turnRight = 0;
        // Jumps only when a gap opens within minJumpDistance and intact ground still lies at least
        // maxRectDistance ahead; with the defaults 10 and 30, a drop at 8 and an intact tile at 32
        // trigger it.
        if (nearestDropDistance <= minJumpDistance && farthestIntactDistance >= maxRectDistance && Time.time > nextCanJumpTime)
        {
            carController.Jump();
            nextCanJumpTime = Time.time + 1;
        }
        else if (rightTileCount < 10)
        {
            // Fewer than ten counted tiles on one side outranks the gap check below, and the right
            // count is tested first.
            turnRight = 1;
        }
        else if (leftTileCount < 10)
        {
            turnRight = -1;
        }
        else if (nearestDropDistance <= minRotationDistance || farthestIntactDistance <= maxRectDistance)
        {

            // A positive y of this cross product places the world origin to the car's right, so
            // the car turns toward the origin.
            if (Vector3.Cross(transform.forward, Vector3.zero - transform.position).y > 0)
            {
                turnRight = 1;
            }
            else
            {
                turnRight = -1;
            }
        }


        // The steering value here is always -1, 0 or 1; the other inputs are fixed.
        carController.Move(turnRight, 1, 1, 0);
    }





    float getDistanceXZ(Transform other)
    {
        temp_from.Set(transform.position.x, transform.position.z);
        temp_to.Set(other.transform.position.x, other.transform.position.z);

        return Vector2.Distance(temp_from, temp_to);
    }

    /// <summary>
    /// Comparison for List.Sort that orders transforms by ascending 3D distance from this car.
    /// </summary>
    int sortDistance(Transform a, Transform b)
    {
        var distance_a = Vector3.Distance(a.position, transform.position);
        var distance_b = Vector3.Distance(b.position, transform.position);

        if (distance_a > distance_b)
            return 1;
        if (distance_a == distance_b)
            return 0;

        return -1;
    }
}
