/*
 * Spawns one AI car per entry in vector3s, placed at that position with the matching rotation from
 * angles, gives each a random model, and tracks the cars in gameObjects. ResetCar puts the same
 * cars back and freezes them as kinematic, and StartGame unfreezes them; both rely on the count
 * taken in Start. A car counts as still racing while its GameObject is active, which is what
 * IsGameOver and GetRank read.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CarsManager : MonoBehaviour
{
    public List<Vector3> vector3s = new List<Vector3>();
    public List<Vector3> angles = new List<Vector3>();
    public List<GameObject> gameObjects = new List<GameObject>();
    public GameObject carPrefab;
    private int carCount;
    // Start is called before the first frame update
    void Start()
    {
        // angles must have at least as many entries as vector3s, because both lists are indexed by
        // the same i.
        carCount = vector3s.Count;
        for (int i = 0; i < carCount; i++) {
            Vector3 vector3 = vector3s[i];
            Vector3 angle = angles[i];
            GameObject car = GameObject.Instantiate(carPrefab);
            car.transform.SetParent(this.transform);
            car.transform.position = vector3;
            car.transform.eulerAngles = angle;
            car.SetActive(true);
            this.gameObjects.Add(car);
            randomCarSkin(car);
        }
    }

    public void ResetCar()
    {
        for (int i = 0; i < carCount; i++) {
            Vector3 vector3 = vector3s[i];
            Vector3 angle = angles[i];
            GameObject car = gameObjects[i];
            car.GetComponent<Rigidbody>().isKinematic = true;
            car.transform.position = vector3;
            car.transform.eulerAngles = angle;
            car.SetActive(true);
            randomCarSkin(car);
        }
    }

    private void randomCarSkin(GameObject car)
    {
        UnityStandardAssets.Vehicles.Car.CarController carController = car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>();
        // 随机取皮肤
        int randomIndex = UnityEngine.Random.Range(1, 36);
        // Random.Range with integer bounds excludes the maximum, so this loads one of Car_1
        // through Car_35.
        GameObject modelPrefab = GameObject.Instantiate(Resources.Load<GameObject>("Car/Car_" + randomIndex));
        carController.UpdateModel(modelPrefab);
    }

    public void StartGame()
    {
        for (int i = 0; i < carCount; i++) {
            this.gameObjects[i].GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    public bool IsGameOver()
    {
        bool rst = true;

        this.gameObjects.ForEach(car =>
        {
            if (car.activeSelf) {
                rst = false;
            }
        });

        return rst;
    }

    public int GetRank()
    {
        // Rank starts at 1 and rises by one for each AI car still active; with two AI cars still
        // running, the player ranks 3.
        int rst = 1;

        this.gameObjects.ForEach(car =>
        {
            if (car.activeSelf) {
                rst++;
            }
        });

        return rst;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
