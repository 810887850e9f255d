/*
 * Finds a component of the given type on a GameObject or, failing that, anywhere below it,
 * searching depth-first in child order and returning null when none exists.
 */
using UnityEngine;

public static class GameObjectTools
{
    public static TType GetComponentInChildren<TType>(GameObject objRoot) where TType : UnityEngine.Component
    {
        TType compo = objRoot.GetComponent<TType>();
        if (null == compo)
        {
            Transform transform = objRoot.transform;
            int count = transform.childCount;
            for (int index = 0; index < count; ++index)
            {
                // Walking Transform children directly means inactive children are searched too.
                compo = GetComponentInChildren<TType>(transform.GetChild(index).gameObject);
                if (null != compo)
                {
                    break;
                }
            }
        }
        return compo;
    }
}
