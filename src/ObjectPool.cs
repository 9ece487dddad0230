/*
 * Builds an endless side-scrolling course from pooled pieces laid end to end along x. Start
 * pre-instantiates inactive copies of every level's prefabs, selects level 0 and places
 * AmountOnScreen pieces. RecycleObject is the entry point for a piece going off duty: it is
 * deactivated and either returned or destroyed, and another piece is placed after
 * lastPlacedObject. Once the last placed piece passes the current level's levelEnd_Distance, the
 * pool switches to the next level's lists, and pieces from older levels are destroyed when they
 * come back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public string Name = "Default";
    /// <summary>
    /// When UseTypes is on, placement cycles through these in order: Calm, Buildup, Challenge, then
    /// Calm again.
    /// </summary>
    public enum LevelType { Calm, Buildup, Challenge};
    
    /// <summary>
    /// Prefabs of the current level, used for weighted new instances when no inactive piece is
    /// left.
    /// </summary>
    List<PoolObject> ActiveListOrigins = new List<PoolObject>();
    /// <summary>
    /// Assigned the very List object of the level's AvailableLevelObjects, so taking or returning
    /// pieces changes that level's list directly.
    /// </summary>
    List<PoolObject> ActiveList = new List<PoolObject>();

    PoolObject lastPlacedObject;

    [Header("Offsets")]
    public int DepthOffset;
    public Vector2 StartingOffset = Vector2.zero;

    public bool UseTypes = false;
    LevelType nextLevelType;

    /// <summary>
    /// Sum of DropRates plus one, reset and rebuilt for each weighted creation.
    /// </summary>
    int TotalChancePool = 0;
    
    int choice;

    int currentLevel = 0;

    public List<LevelAssets> Levels;

    /// <summary>
    /// Start indexes Levels[0], so at least one level is required.
    /// </summary>
    void Start()
    {
        //update everything for all levels
        for (int i = 0; i < Levels.Count; i++)
        {
            // Guarantees at least one inactive copy of every prefab of each level.
            CreateEachOfLevel(Levels[i].LevelObjects, Levels[i].AvailableLevelObjects, i);
            // Tops up with uniform random picks until InitialAmount is reached; 3 prefabs and
            // InitialAmount 10 give 3 copies plus 7 random ones.
            CreateAvailableObjectsFromLists(Levels[i].LevelObjects, Levels[i].AvailableLevelObjects, i);
        }

        //set active lists
        ActiveList = Levels[0].AvailableLevelObjects;
        ActiveListOrigins = Levels[0].LevelObjects;

        for (int i = 0; i < Levels[0].AmountOnScreen; i++)
        {
            PlaceAvailableObject();
        }
    }

    void CountChance(List<PoolObject> _ListToSelectFrom)
    {
        for (int i = 0; i < _ListToSelectFrom.Count; i++)
        {
            TotalChancePool += _ListToSelectFrom[i].DropRate;
        }
        // The extra unit widens the random range beyond the summed weights; ChooseObject sends
        // those values to its fallback.
        TotalChancePool++;
    }

    void CreateEachOfLevel(List<PoolObject> _ListToSelectFrom, List<PoolObject> _ListToPutInto, int _level)
    {
        for (int i = 0; i < _ListToSelectFrom.Count; i++)
        {
            GameObject newObj = Instantiate(_ListToSelectFrom[i].gameObject);
            newObj.name = _ListToSelectFrom[i].name;
            newObj.transform.parent = this.transform;
            PoolObject po = newObj.GetComponent<PoolObject>();
            po.OwnerPool = this;
            po.ActiveLevel = _level;
            _ListToPutInto.Add(po);
            newObj.gameObject.SetActive(false);
        }
    }

    void ActivateNextList()
    {
        currentLevel++;
        ActiveListOrigins = Levels[currentLevel].LevelObjects;
        ActiveList = Levels[currentLevel].AvailableLevelObjects;
    }

    void CreateAvailableObjectsFromLists(List<PoolObject> _ListToSelectFrom, List<PoolObject> _ListToPutInto, int _level)
    {
        // Zero or negative when the list already holds InitialAmount pieces, and the loop then
        // does nothing.
        int amountToCreateAvailable = Levels[_level].InitialAmount - _ListToPutInto.Count;

        for (int i = 0; i < amountToCreateAvailable; i++)
        {
            PoolObject po = CreateRandomObjectInstance(_ListToSelectFrom, _level);
            _ListToPutInto.Add(po);
            po.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Weighted by DropRate, unlike the uniform pick used to fill pools in Start.
    /// </summary>
    PoolObject CreateObjectInstance(List<PoolObject> _ListToSelectFrom)
    {
        TotalChancePool = 0;
        CountChance(_ListToSelectFrom);
        // The integer overload excludes the maximum, so randomNr runs from 0 to TotalChancePool
        // inclusive.
        int randomNr = Random.Range(0, TotalChancePool + 1);
        GameObject newObj = ChooseObject(randomNr, _ListToSelectFrom);
        newObj.transform.parent = this.transform;
        PoolObject po = newObj.GetComponent<PoolObject>();
        po.OwnerPool = this;
        // Tagged with the current level, so SetObjectAvailable keeps it only while that level
        // stays active.
        po.ActiveLevel = currentLevel;
        return po;
    }

    PoolObject CreateRandomObjectInstance(List<PoolObject> _ListToSelectFrom, int _level)
    {
        int randomNr = Random.Range(0, _ListToSelectFrom.Count);
        GameObject newObj = Instantiate(_ListToSelectFrom[randomNr].gameObject);
        newObj.name = _ListToSelectFrom[randomNr].name;
        newObj.transform.parent = this.transform;
        PoolObject po = newObj.GetComponent<PoolObject>();
        po.OwnerPool = this;
        po.ActiveLevel = _level;
        return po;
    }

    /// <summary>
    /// Walks cumulative DropRate ranges: with rates 2 and 3, TotalChancePool is 6 and Nr runs 0 to
    /// 6; 0 to 1 picks the first, 2 to 4 the second, and 5 to 6 match nothing and fall back to the
    /// first prefab.
    /// </summary>
    GameObject ChooseObject(int Nr, List<PoolObject> _ListToSelectFrom)
    {
        int startNr = 0;
        GameObject obj;
        for (int i = 0; i < _ListToSelectFrom.Count; i++)
        {
            if (Nr < _ListToSelectFrom[i].DropRate + startNr && Nr >= startNr)
            {
                obj = Instantiate(_ListToSelectFrom[i].gameObject);
                obj.name = _ListToSelectFrom[i].name;
                return obj;
            }
            startNr += _ListToSelectFrom[i].DropRate;
        }

        obj = Instantiate(_ListToSelectFrom[0].gameObject);
        obj.name = _ListToSelectFrom[0].name;
        return obj;
    }

    /// <summary>
    /// Removes and returns an inactive piece, creating a new one when the active list is empty so
    /// placement never runs out.
    /// </summary>
    PoolObject GetAvailableObject()
    {
        PoolObject obj = null;
        int lastIndex = ActiveList.Count - 1;
        
        if (UseTypes == true && lastIndex >= 0)
        {
            // Tries up to 100 random picks for a piece matching nextLevelType before settling for
            // the last entry.
            for (int i = 0; i < 100; i++)
            {
                choice = UnityEngine.Random.Range(0, lastIndex + 1);
                if (ActiveList[choice].levelType == nextLevelType)
                {
                    obj = ActiveList[choice];
                    ActiveList.RemoveAt(choice);
                    return obj;
                }
            }

            // unable to find proper type, just return the last object
            obj = ActiveList[lastIndex];
            ActiveList.RemoveAt(lastIndex);
            return obj;
        }
        
        if (lastIndex >= 0)
        {
            choice = UnityEngine.Random.Range(0, lastIndex + 1);
            obj = ActiveList[choice];
            ActiveList.RemoveAt(choice);
        }       
        if (obj == null)
        {
            
            // The pool grows here; the new piece joins the rotation when it is later recycled.
            obj = CreateObjectInstance(ActiveListOrigins);
        }
        return obj;
    }

    /// <summary>
    /// One piece out, one piece in, so the number on screen stays at AmountOnScreen.
    /// </summary>
    public void RecycleObject(PoolObject obj_ToRecycle)
    {
        SetObjectAvailable(obj_ToRecycle);
        PlaceAvailableObject();
    }

    void SetObjectAvailable(PoolObject obj_ToRecycle)
    {
        obj_ToRecycle.gameObject.SetActive(false);
        // Pieces from an earlier level are destroyed instead of returned, so old-level content
        // stops appearing.
        if (obj_ToRecycle.ActiveLevel == currentLevel)
        {
            ActiveList.Add(obj_ToRecycle);
        }
            
        else
            GameObject.Destroy(obj_ToRecycle.gameObject);
    }

    /// <summary>
    /// Checks the level switch first, so the piece placed on that call already comes from the new
    /// level's list.
    /// </summary>
    void PlaceAvailableObject()
    {
        if (NextLevel())
        {
            ActivateNextList();
        }

        PoolObject obj = GetAvailableObject();
        if (lastPlacedObject != null)
        {
            // Butts the new piece against the previous one: last at x 10 with Width 4 and new
            // Width 6 gives 10 + 2 + 3 = 15.
            float nextPlace = lastPlacedObject.transform.position.x + lastPlacedObject.Width / 2 + obj.Width / 2;
            // With types on, height follows the previous piece's disabler so segments chain
            // vertically; otherwise every piece sits at StartingOffset.y.
            if (!UseTypes)
                obj.transform.position = new Vector3(nextPlace, StartingOffset.y, DepthOffset);
            else
                obj.transform.position = new Vector3(nextPlace, lastPlacedObject.disabler.transform.position.y, DepthOffset);
        }
             
        else
        {
            obj.transform.position = new Vector3(StartingOffset.x, StartingOffset.y, DepthOffset);
        }

        lastPlacedObject = obj;

        // Activating after positioning makes the piece appear already in place.
        if (obj && !obj.gameObject.activeSelf)
        {
            obj.gameObject.SetActive(true);
        }

        // Must follow the update of lastPlacedObject, since the next type is derived from it.
        SetNextLevelType();
        
    }

    void SetNextLevelType()
    {
        if (lastPlacedObject.levelType == LevelType.Calm)
            nextLevelType = LevelType.Buildup;

        else if (lastPlacedObject.levelType == LevelType.Buildup)
            nextLevelType = LevelType.Challenge;
        else if (lastPlacedObject.levelType == LevelType.Challenge)
            nextLevelType = LevelType.Calm;
    }


    /// <summary>
    /// True only when a further level exists, something has been placed and that piece lies past
    /// the current level's levelEnd_Distance; at most one level is advanced per placement.
    /// </summary>
    bool NextLevel()
    {
        bool returnValue = false;
        if (currentLevel + 1 < Levels.Count && lastPlacedObject)
        {
            if (lastPlacedObject.transform.position.x > Levels[currentLevel].levelEnd_Distance)
            {
                returnValue = true;
            }
        }
        return returnValue;
    }
}
