/*
 * Runs gateway queries on thread-pool threads and reports through callbacks: nextHit once per hit,
 * then complete with the full list. Both callbacks run on the pool thread, not on the caller's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Annotate.Search
{
    public class AsyncSearch
    {
        private SearchGateway gateway;
        public SearchGateway Gateway
        {
            get
            {
                return gateway;
            }
        }

        public AsyncSearch(SearchGateway gateway)
        {
            this.gateway = gateway;
        }
        public void QueryAnnotatedImages(Action<IndexedEntity> nextHit, Action<List<IndexedEntity>> complete)
        {
            // The images indexed as annotated, reported as the other queries report their hits.
            ThreadPool.QueueUserWorkItem(delegate
            {
                // The whole result is collected before the first nextHit, whereas the text and
                // keyword queries report each hit as the gateway yields it.
                var result = new List<IndexedEntity>(gateway.QueryAnnotatedEntities());
                result.ForEach(nextHit);
                complete(result);
            });
        }

        public void QueryAnnotation(string text, Action<IndexedEntity> nextHit, Action<List<IndexedEntity>> complete)
        {
            // The three arguments travel as one AsyncQueryParams through the work item's object
            // state.
            ThreadPool.QueueUserWorkItem(RunQueryAsync, new AsyncQueryParams(text, nextHit, complete));
        }
        public void QueryKeyword(string keyword, Action<IndexedEntity> nextHit, Action<List<IndexedEntity>> complete)
        {
            ThreadPool.QueueUserWorkItem(RunKeywordQueryAsync, new AsyncQueryParams(keyword, nextHit, complete));
        }
        private void RunQueryAsync(object state)
        {
            var param = (AsyncQueryParams) state;
            var result = new List<IndexedEntity>();
            foreach (var file in gateway.QueryEntities(param.Text))
            {
                param.NextHit(file);
                result.Add(file);
            }
            // Complete gets the same hits, in the same order, that went to NextHit; an empty
            // result still calls Complete.
            param.Complete(result);
        }
        private void RunKeywordQueryAsync(object state)
        {
            var param = (AsyncQueryParams) state;
            var result = new List<IndexedEntity>();
            foreach (var file in gateway.QueryKeywords(param.Text))
            {
                param.NextHit(file);
                result.Add(file);
            }
            param.Complete(result);
        }
    }
}
