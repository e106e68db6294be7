using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FieldOfView : MonoBehaviour
{
    public float maxViewRadius;
    public float minViewRadius;
    [HideInInspector]
    public float currentViewRadius;
    [Range(0f, 360f)]
    public float viewAngle;

    public LayerMask targetMask;
    public LayerMask obstacleMask;

    [HideInInspector]
    public List<Transform> visibleTargets = new List<Transform>();

    public float meshResolution;
    public MeshFilter viewMeshFilter;
    Mesh viewMesh;

    public struct ViewCastInfo
    {
        public bool hit;
        public Vector3 point;
        public float distance;
        public float angle;

        public ViewCastInfo(bool newHit, Vector3 newPoint, float newDistance, float newAngle)
        {
            hit = newHit;
            point = newPoint;
            distance = newDistance;
            angle = newAngle;
        }
    }

    public int raycastEdgeResolveInterations;
    public float raycastEdgeDistanceThreshold;

    public struct RayCastObstacleEdgeInfo
    {
        public Vector3 pointA;
        public Vector3 pointB;


        public RayCastObstacleEdgeInfo(Vector3 newPointA, Vector3 newPointB)
        {
            pointA = newPointA;
            pointB = newPointB;
        }
    }

	// Use this for initialization
	void Start ()
    {        
        viewMesh = new Mesh();
        viewMesh.name = "View Mesh";
        viewMeshFilter.mesh = viewMesh;
        // Targets are rescanned every half second rather than each frame.
        StartCoroutine("FindTargetWithDelay", .5f);

        // Defaults apply after the coroutine starts, but its first scan waits half a second, so it
        // sees the corrected radii.
        if(maxViewRadius <= 0)
            maxViewRadius = 2;
        if(minViewRadius <= 0)
            minViewRadius = 1;
        currentViewRadius = maxViewRadius;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Sets the current view radius, which is going to be between min and max depending on the player's battery life
        float radiusDifference = maxViewRadius - minViewRadius;
        // Radius scales linearly with battery, e.g. min 1, max 2, battery 50 gives 1.5; battery
        // above 100 would exceed the max.
        currentViewRadius = minViewRadius + (CharacterManager.instance.batteryLife / 100f) * radiusDifference;

        DrawFieldOfView();
    }

    // Builds the mesh of the field of view
    void DrawFieldOfView()
    {
        // Amount of triangle edges needed for the cone
        int stepCount = Mathf.RoundToInt(viewAngle * meshResolution);

        // List of each edge
        List<Vector3> viewPoints = new List<Vector3>();

        // Angle of each cone
        float stepAngleSize = viewAngle / stepCount;

        // Struct in order to check if the edge hit an obstacle
        ViewCastInfo prevViewCast = new ViewCastInfo();

        // For each vertex...
        for(int i = 0; i <= stepCount; i++)
        {
            // Calculate each edge of the cone
            float angle = -viewAngle / 2 + stepAngleSize * i;

            // Edge ends with the lowest point viewable if it hits an object
            ViewCastInfo newViewCast = ViewCast(angle);

            // Where the hit state or the hit distance changes between two rays, the obstacle edge is searched for
            if (i > 0)
            {
                // Two hits whose distances differ by more than the threshold are treated as
                // different obstacles, so the edge between them is refined.
                bool edgeDistanceThreshold = Mathf.Abs(prevViewCast.distance - newViewCast.distance) > raycastEdgeDistanceThreshold;

                if (prevViewCast.hit != newViewCast.hit || (prevViewCast.hit && newViewCast.hit && edgeDistanceThreshold))
                {
                    RayCastObstacleEdgeInfo edge = FindEdge(prevViewCast, newViewCast);
                    // A zero vector means that side of the bisection was never updated, so it is
                    // left out rather than adding a point at the world origin.
                    if (edge.pointA != Vector3.zero)
                    {
                        viewPoints.Add(edge.pointA);
                    }
                    if (edge.pointB != Vector3.zero)
                    {
                        viewPoints.Add(edge.pointB);
                    }
                }
            }

            viewPoints.Add(newViewCast.point);
            prevViewCast = newViewCast;
        }

        // One extra vertex for the cone's origin; each consecutive pair of ray points forms a
        // triangle with it, giving count minus two triangles.
        int vertexCount = viewPoints.Count + 1;
        Vector3[] vertices = new Vector3[vertexCount];
        int[] triangleArray = new int[(vertexCount - 2) * 3];

        // Add the vertex in the middle of the circle with all the triangles
        vertices[0] = Vector3.zero;
        for(int i = 0; i < vertexCount - 1; i++)
        {
            // Both vertexes of the edges and the middle one which would create an array of triangles
            // Inverse transform point converts the world position into local space
            vertices[i + 1] = transform.InverseTransformPoint(viewPoints[i]);

            if(i < vertexCount - 2)
            {
                triangleArray[i * 3] = 0;
                triangleArray[i * 3 + 1] = i + 1;
                triangleArray[i * 3 + 2] = i + 2;
            }
        }

        // Clears the mesh in order to create the cone of triangles
        viewMesh.Clear();

        // Makes the mesh and draws it with the added vertexes and triangles
        viewMesh.vertices = vertices;
        viewMesh.triangles = triangleArray;
        viewMesh.RecalculateNormals();
    }

    // determines if there is an obstacle on the edge
    RayCastObstacleEdgeInfo FindEdge(ViewCastInfo minViewCast, ViewCastInfo maxViewCast)
    {
        // Bisects between the two angles for the given number of iterations; each step halves the
        // gap, e.g. 4 iterations narrow 2 degrees to 0.125.
        float minAngle = minViewCast.angle;
        float maxAngle = maxViewCast.angle;
        Vector3 minPoint = Vector3.zero;
        Vector3 maxPoint = Vector3.zero;

        for(int i = 0; i < raycastEdgeResolveInterations; i++)
        {
            float angle = (minAngle + maxAngle) / 2;
            ViewCastInfo newViewCast = ViewCast(angle);

            bool edgeDistanceThreshold = Mathf.Abs(minViewCast.distance - newViewCast.distance) > raycastEdgeDistanceThreshold;
            // The midpoint counts as the min side only if it matches the min ray's hit state and
            // its distance is within threshold.
            if(newViewCast.hit == minViewCast.hit && !edgeDistanceThreshold)
            {
                minAngle = angle;
                minPoint = newViewCast.point;
            }
            else
            {
                maxAngle = angle;
                maxPoint = newViewCast.point;
            }
        }

        return new RayCastObstacleEdgeInfo(minPoint, maxPoint);
    }

    // Delays the scanning for targets
    IEnumerator FindTargetWithDelay(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            FindVisibleTarget();
        }
    }

    // Check every target if its withing view and the related angle, saving it
    void FindVisibleTarget()
    {
        visibleTargets.Clear();
        var targetInViewRadius = Physics2D.OverlapCircleAll(transform.position, currentViewRadius, targetMask);

        for (int i = 0; i < targetInViewRadius.Length; i++)
        {
            Transform target = targetInViewRadius[i].transform;
            Vector3 directionToTarget = (target.position - transform.position).normalized;

            // Half the view angle on each side of the transform's up vector.
            if (Vector3.Angle(transform.up, directionToTarget) < viewAngle / 2)
            {
                float distanceToTarget = Vector3.Distance(transform.position, target.position);
                // A target counts only if no obstacle lies on the straight line to it.
                if (!Physics2D.Raycast(transform.position, directionToTarget, distanceToTarget, obstacleMask))
                {
                    visibleTargets.Add(target);
                }
            }
        }
    }

    public Vector3 DirectionFromAngle(float angleInDegree, bool angleIsGlobal)
    {
        if(!angleIsGlobal)
        {
            angleInDegree += transform.eulerAngles.z;
        }
        // Angle is measured clockwise from up: 0 gives (0,1), 90 gives (1,0).
        return new Vector3(Mathf.Sin(angleInDegree * Mathf.Deg2Rad), Mathf.Cos(angleInDegree * Mathf.Deg2Rad), 0);
    }

    // Casts a ray and checks for an obstacle in the way
    ViewCastInfo ViewCast(float globalAngle)
    {
		// Rays are swept around the character's facing direction, not the transform's rotation,
		// and negated to turn clockwise for positive angles.
		var direction = Quaternion.AngleAxis(-globalAngle, Vector3.forward) * CharacterManager.instance.direction;
		direction.z = 0;
        if (Physics2D.Raycast(transform.position, direction, currentViewRadius, obstacleMask))
        {
            // The ray is cast a second time to get the hit details.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, currentViewRadius, obstacleMask);

            // Returns the point where it hit, the distance away from the target, and the angle of that hit
            return new ViewCastInfo(true, hit.point, hit.distance, globalAngle);
        }
        else
        {
            // Marks the end of the circle at the point of where the radius would be if we didn't hit the radius
            return new ViewCastInfo(false, transform.position + direction * currentViewRadius, currentViewRadius, globalAngle);
        }
    }

}
