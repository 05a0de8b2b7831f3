/*
 * Shows one of several models depending on this object's vertical position. Update maps y into
 * bands 255 units wide; when the band changes, selectModel hides every model and activates the one
 * for that band.
 */
using UnityEngine;

public class SelectModel : MonoBehaviour {

    public int index;
    public GameObject[] models;

	// Use this for initialization
	void Start () {
        index = 0;
        selectModel(index);
    }
	
	// Update is called once per frame
	void Update () {
        // Below -165 is band 0, then -165 to 90, 90 to 345, 345 to 600 and 600 to 855 are bands 1
        // to 4; e.g. y = 200 selects 2. The exact boundary values and y of 855 or more match no
        // band, so the current model stays. The index check avoids rerunning selectModel every
        // frame.
        if (transform.position.y < -165 && index != 0)
        {
            index = 0;
            selectModel(index);
            return;
        }

        if (transform.position.y > -165 && transform.position.y < 90 && index != 1)
        {
            index = 1;
            selectModel(index);
            return;
        }
        if (transform.position.y > 90 && transform.position.y < 345 && index != 2)
        {
            index = 2;
            selectModel(index);
            return;
        }
        if (transform.position.y > 345 && transform.position.y < 600 && index != 3)
        {
            index = 3;
            selectModel(index);
            return;
        }

        if (transform.position.y > 600 && transform.position.y < 855 && index != 4)
        {
            index = 4;
            selectModel(index);
            return;
        }
    }

    void selectModel(int index)
    {
        for (int i = 0; i < models.Length; i++)
        {
            models[i].SetActive(false);
        }
        // index must be below models.Length.
        models[index].SetActive(true);
    }
}
