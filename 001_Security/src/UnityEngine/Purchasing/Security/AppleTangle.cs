/*
 * Keeps an encoded byte blob together with an order table and an integer key. Data hands all three
 * fields to a shared decoding helper and returns its result, or null when IsPopulated is false.
 * The Base64 text is turned into bytes once, during static initialization.
 */
namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Callers must handle a null result. Because IsPopulated is fixed to true here, the null
        /// branch is not reached.
        /// </summary>
        public static byte[] Data() {
        	if (!IsPopulated) {
        		return null;
        	}
            return Obfuscator.DeObfuscate(data, order, key);
        }

        /// <summary>
        /// Base64 decoding alone does not produce usable bytes. The result still goes through the
        /// helper together with order and key.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("yGey04ZJE3JlIg2JZQyILInOsT+Bv1ZmBy80mGLale8uXUUa5dQ94dC+WAm5s4H2oM7h+P2r49365s7o0c5/Pfj21fj/+/v5/PzOf0jkf02ay93rteun401qCQhiYDGuRD+mrsPYmd50zZQJ83wxIBVd0QetlKWaSeVDbbza7NQ58eNIs2KgnTa1fulVXY9sua2rP1HRv00GBR2OMxhdss7v+P2r+vTt9L+OjpKb3reQndDPy8zPys7NyKTp883LzszOx8zPys72oM58/+/4/avj3vp8//bOfP/6ztocFS9JjiHxux/ZNA+ThhMZS+np+vjt/Kutz+3O7/j9q/r07fS/jo6sm5KXn5Cdm96RkN6KlpeN3p2bjIyfnYqXnZvejYqfipuTm5CKjdDOPp3NiQnE+dKoFSTx3/AkRI3nsUvNyKTOnM/1zvf4/av6+O38q63P7c58+kXOfP1dXv38//z8//zO8/j3p1n794Lpvqjv4IotSXXdxbldK5Hozur4/av6/e3zv46OkpverJGRikAKjWUQLJrxNYexyiZcwAeGAZU23pGY3oqWm96KlpuQ3p+OjpKXnZ/4zvH4/avj7f//Afr7zv3//wHO43GNf5445aX30WxMBrq2Dp7GYOsLipaRjJeKh8/ozur4/av6/e3zv463JohhzeqbX4lqN9P8/f/+/118/46Sm96skZGK3r2/zuDp887IzsrMipeYl52fipvenIfen5CH3o6fjIr4/avj8Pro+urVLpe5aoj3AAqVc5Kb3reQndDP2M7a+P2r+vXt47+OiYnQn46OkpvQnZGT0Z+OjpKbnZ98//7499R4tngJnZr7/85/DM7U+NLenZuMipeYl52fipvejpGSl52HViKA3Ms02ysn8SiVKlza3e8JX1KZcfZK3gk1UtLekY5Iwf/Ockm9MdjO2vj9q/r17eO/jo6Sm969m4yKN+eMC6PwK4GhZQzb/USrcbOj8w+Qmt6dkZCal4qXkZCN3pGY3ouNm2tghPJauXWlKujJzTU68bMw6pcv8/j31Hi2eAnz///7+/79fP///qK7gOGyla5ov3c6ipz17n2/ec10f0/OphKk+sxylk1x4yCbjQGZoJtCjpKb3r2bjIqXmJedn4qXkZDev4t+6tUul7lqiPcACpVz0L5YCbmzgZySm96Nip+Qmp+Mmt6Km4yTjd6f4W8l4LmuFfsToId60xXIXKmyqxJ153cgB7WSC/lV3M78FubABq73LYTOfP+IzvD4/avj8f//Afr6/fz/3p+Qmt6dm4yKl5iXnZ+Kl5GQ3o7evb/OfP/czvP499R4tngJ8/////bV+P/7+/n8/+jgloqKjo3E0dGJh96fjY2Lk5uN3p+dnZuOip+QnZuXmJedn4qXkZDev4uKlpGMl4qHzyfIgT95qydZZ0fMvAUmK49ggF+s4Xt9e+Vnw7nJDFdlvnDSKk9u7CbxY8MN1bfW5DYAMEtH8Ceg4ig1w/kSg8d9da3eLcY6T0FksfSVAdUC+/79fP/x/s58//T8fP///hpvV/dLxFMK8fD+bPVP3+jQiivC8yWc6NR4tngJ8///+/v+zpzP9c73+P2rrlR0KyQaAi73+clOi4vf");
        /// <summary>
        /// Must stay matched to data and key. Changing any one of the three alone makes Data return
        /// different bytes.
        /// </summary>
        private static int[] order = new int[] { 48,17,31,37,20,56,59,24,9,24,33,53,31,38,46,57,24,48,52,31,50,41,29,55,56,27,59,39,30,37,36,34,44,54,41,54,41,43,52,47,47,59,50,44,50,57,56,59,57,52,54,59,53,58,58,58,59,59,58,59,60 };
        private static int key = 254;

        /// <summary>
        /// Readonly and set at initialization, so its value cannot change at run time.
        /// </summary>
        public static readonly bool IsPopulated = true;
    }
}
