/*
 * Periodically starts a delivery run on a child carrier, waiting a random interval in seconds,
 * between the min and max spawn rates, before each run.
 */
using System;
using UnityEngine;

public class YeetHLManager : MonoBehaviour
{
    [SerializeField] private float _minSpawnRate = 5f;
    [SerializeField] private float _maxSpawnRate = 60f;

    private float _yeetTimer;
    private float _timer;
    
    void Start()
    {
        _yeetTimer = GetNextYeet();
    }

    void Update()
    {
        if (_timer >= _yeetTimer)
        {
            transform.GetComponentInChildren<YeetHL>().TransportPackage();
            // Resetting to zero drops any time that overshot the interval.
            _timer = 0;
            _yeetTimer = GetNextYeet();
        }
        _timer += Time.deltaTime;
    }

    private float GetNextYeet()
    {
        return UnityEngine.Random.Range(_minSpawnRate, _maxSpawnRate);
    }
}
