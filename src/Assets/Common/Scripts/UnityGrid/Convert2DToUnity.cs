/*
 * Static helpers that turn 2D coordinates, with the origin at the top-left of the view, x to the
 * right and y downward, into world coordinates for an orthographic camera centred on the origin.
 * Each call reads the camera and screen size again.
 */
using BRIRENEX.Common.UnityGrid;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid
{
    public static class Convert2DToUnity
    {
        public static Vector3 Get3DPosition(Vector3 position, GameObject obj = null)
        {
            // Finds the camera by the object name "Main Camera", while the other helpers use
            // Camera.main; the view width is floored here.
            GameObject cameraObj = GameObject.Find("Main Camera");
            Camera cam = cameraObj.GetComponent<Camera>();

            float mCamHeight = cam.orthographicSize * 2f;
            float mCamWidth = Mathf.Floor(mCamHeight * ((float)Screen.width / (float)Screen.height));

            Vector3 objPosition = new Vector3(position.x - mCamWidth * 0.5f, -position.y + mCamHeight * 0.5f, position.z);
            // With an object, the result is shifted by half its scaled mesh size so the given
            // point becomes its top-left corner.
            if (obj != null)
            {
                Mesh meshObject = obj.GetComponent<MeshFilter>().mesh;
                if (meshObject != null)
                {
                    objPosition = new Vector3(objPosition.x + meshObject.bounds.size.x * obj.transform.localScale.x * 0.5f,
                    objPosition.y - meshObject.bounds.size.y * obj.transform.localScale.y * 0.5f,
                    objPosition.z);
                }
            }
            return objPosition;


        }

        public static float GetXPosition(float xPos, float objWidth = 0)
        {
            Camera camera = Camera.main;
            float camHeight = camera.orthographicSize * 2f;
            float camWidth = camHeight * ((float)Screen.width / (float)Screen.height);

            // Worked case: a view width of 17.78, xPos 0 and objWidth 2 give -8.89 + 1 = -7.89,
            // the centre of an object whose left edge touches the view's left edge.
            float xRes = xPos - camWidth * 0.5f;
            if (objWidth != 0)
                xRes += objWidth * 0.5f;
            return xRes;
        }


        public static float GetYPosition(float yPos, float objHeight = 0)
        {
            Camera camera = Camera.main;
            float camHeight = camera.orthographicSize * 2f;

            // y is flipped, so yPos 0 maps to the top edge at +orthographicSize; a nonzero height
            // moves the result down by half so yPos marks the object's top edge.
            float yRes = -yPos + camHeight * 0.5f;
            if (objHeight != 0)
                yRes -= objHeight * 0.5f;
            return yRes;
        }
    }
}
