/*
 * While a Ball stays in contact, its velocity is pushed every frame along the world-space
 * direction from the mesh's last vertex to its first, at 50 units per second squared.
 */
using UnityEngine;

public class Beschleunigungsstein : MonoBehaviour
{
    
    public void OnCollisionStay(Collision coll)
    {
    	if(coll.collider.GetComponent(typeof(Ball)) != null) 
        {
        	Vector3[] verts = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.vertices;
				Vector3 direction = verts[verts.Length-1]-verts[0];
				direction = transform.TransformDirection(direction);
				coll.rigidbody.velocity -= direction.normalized * Time.deltaTime*50;
				Debug.DrawRay(coll.transform.position, direction);
        }
    }

}
