/*
 * Base ScriptableObject asset type with five virtual hooks for initializing, editor refresh,
 * saving, loading and creating data; each is empty here, so subclasses override only what they
 * need.
 */
using UnityEngine;

namespace Assets.Source.DataControl.Base
{
    public class BaseDataContainer : ScriptableObject
    {
        public virtual void initializeContainer()
        {

        }

        public virtual void updateEditor()
        {

        }

        public virtual void saveContainer()
        {

        }

        public virtual void loadContainer()
        {

        }

        public virtual void createContainerData()
        {

        }
    }
}
