using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The faults of issue 21 in the helpers the jobs rest on: extensions, pools, singletons,
    /// checkboxes, forms.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void WholeNumbersFloorCeilAndRound()
        {
            Assert.Equal(-3, (-2.5f).floorInt());
            Assert.Equal(3, 3f.ceilInt());
            Assert.Equal(-2, (-2.5f).ceilInt());
            Assert.Equal(-3, (-2.5).floorInt());
            Assert.Equal(3, 3.0.ceilInt());
            Assert.Equal(-3, (-2.7).roundInt());
            Assert.Equal(-2, (-2.3).roundInt());
        }

        [Fact]
        public void LookupsKeepTheCallersFallbackAndTheTail()
        {
            Assert.Equal(5, new Dictionary<string, int>().GetOrDefault("absent", 5));
            Assert.Equal("b,c", new List<string> { "a", "b", "c" }.Join(",", 1));
        }

        [Fact]
        public void PoolTakesBackACloneOfAnEarlierPool()
        {
            EngineHost.Reset();
            var original = new GameObject("original");
            var holder = new GameObject("holder");
            Pool first = new GameObject("Pool").AddComponent<Pool>();
            GameObject clone = Pool.get(holder, original);
            UnityEngine.Object.Destroy(first.gameObject);
            EngineHost.Frame(0.1f);

            new GameObject("Pool").AddComponent<Pool>();
            Pool.put(clone);
            Assert.Same(clone, Pool.get(holder, original));
        }

        /// <summary>
        /// A destroyed singleton that its manager still lists is not handed out again.
        /// </summary>
        [Fact]
        public void SingletonGetAfterTheListedInstanceIsDestroyed()
        {
            EngineHost.Reset();
            Pool pool = new GameObject("Pool").AddComponent<Pool>();
            new GameObject("SingletonManager").AddComponent<SingletonManager>().singletons.Add(pool);
            UnityEngine.Object.Destroy(pool.gameObject);
            EngineHost.Frame(0.1f);

            Assert.Null(Pool.Get());
        }
    }
}
