/*
 * Keeps a queue of idle component instances and a list of handed-out ones, and creates more from
 * randomly chosen prefabs when the queue runs empty. Warmup must run before Fetch because it
 * creates the parent transform that Create and UpdateName use, then fills the queue with
 * startCount instances. Fetch moves an instance from the queue to the list and calls the subclass
 * hook, and ReturnToPool moves it back. After each move the parent's name is rewritten to show the
 * in-use and total counts.
 */
using System.Collections.Generic;
using Hello.Validation;
using UnityEngine;

public abstract class PoolAttribute<T> : GameAttribute, IAttributePool where T: Component
{
    [SerializeField]
    int increaseAmount = 2;
    public GameObject[] poolPrefabs = new GameObject[1];
    public int startCount = 4;
    Queue<T> pool = new Queue<T>();
    List<T> _inUse = new List<T>();
    Transform parent;

    public bool isWarmedUp
    {
        // True once any instance exists, idle or handed out; Teardown sets it back to false.
        get { return poolSize > 0; }
    }

    public int poolSize
    {
        get{ return pool.Count + _inUse.Count;}
    }

    public override void OnValidateAttribute(ValidationResultHandler pResultHandler)
    {
        if (poolPrefabs.Length == 0)
        {
            pResultHandler(new ValidationResult()
            {
                message = "Must contain atleast one prefab",
                source = this
            });
        }

        foreach (var prefab in poolPrefabs)
        {
            if(prefab == null)
                pResultHandler(new ValidationResult()
                {
                    message = "Prefab must not be null",
                    source = this
                });
        }
    }

    public void Cleanup()
    {
        // Destroyed Unity objects compare equal to null, so entries whose objects were destroyed
        // are pruned here; a Queue cannot remove by index, so it is copied and rebuilt.
        var clean = new List<T>(pool);
        for (int i = pool.Count-1; i >= 0; i--)
        {
            if (clean[i] == null)
            {
                clean.RemoveAt(i);
            }
        }
        pool = new Queue<T>(clean);

        for (int i = _inUse.Count - 1; i >= 0; i--)
        {
            if (_inUse[i] == null)
            {
                _inUse.RemoveAt(i);
            }
        }
    }

    void CheckConsistency()
    {
        if (poolSize == 0 || poolPrefabs.Length == 0)
        {
            Debug.LogError("Pool is in invalid state");
        }
    }

    public void Warmup()
    {
        GameObject attributePools = GameObject.Find("[AttributePools]");
        if (attributePools == null)
        {
            attributePools = new GameObject("[AttributePools]");
        }

        // Reuses an existing child with this attribute's name, so repeated warmups share one
        // parent.
        parent = attributePools.transform.Find(name);
        if (parent == null)
        {
            parent = new GameObject(name).transform;
        }

        parent.transform.parent = attributePools.transform;
        
        IncreasePoolSize(startCount);
    }

    protected virtual T Create()
    {
        var obj = Object.Instantiate(GetTemplate()) as GameObject;
        obj.transform.parent = parent;

        return obj.GetComponent<T>();
    }

    private GameObject GetTemplate()
    {
        var idx = Random.Range(0, poolPrefabs.Length);
        return poolPrefabs[idx];
    }

    public T Fetch()
    {
        CheckConsistency();

        if (pool.Count <= 0)
        {
            // Grows by increaseAmount when empty: with startCount 4 and increaseAmount 2, the
            // fifth concurrent Fetch creates two more, making poolSize 6.
            IncreasePoolSize(increaseAmount);
        }
        
        T t = pool.Dequeue();
        _inUse.Add(t);

        OnFetchedFromPool(t);
        UpdateName();

        return t;
    }

    void IncreasePoolSize(int pAmt)
    {
        for (int i = 0; i < pAmt; i++)
        {
            var obj = Create();

            // New instances go through PutInPool, so OnReturnedToPool also prepares freshly
            // created ones.
            PutInPool(obj);
        }
    }

    public void Teardown()
    {
        pool.Clear();
        _inUse.Clear();
        if (parent != null)
        {
            Object.Destroy(parent.gameObject);
        }
    }

    private void UpdateName()
    {
        parent.name = string.Format("{0} : {1}/{2}", name, inUse,poolSize);
    }

    public void ReturnToPool(T pInstance)
    {
        // Instances that are not currently handed out are ignored, so returning one twice does not
        // enqueue it twice.
        if (_inUse.Remove(pInstance)) PutInPool(pInstance);
    }

    private void PutInPool(T pObject)
    {
        pool.Enqueue(pObject);

        OnReturnedToPool(pObject);

        UpdateName();
    }

    public int inUse
    {
        get { return _inUse.Count; }
    }

    public abstract void OnReturnedToPool(T pInstance);
    public abstract void OnFetchedFromPool(T pInstance);
}
