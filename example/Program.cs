/*
 * Rebuilds example.db from scratch and registers a FeedRepository as the IFeedRepository
 * singleton. It then writes one feed and prints what user 2 gets back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenneDor.Dornevik.Core;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.SQLServerProvider;

// The library's example: user 1 posts a feed to friends 2 and 3, then user 2 reads his feeds.
File.Delete("example.db");
// Set this before any context is created, because each RepositoryContext reads this static value
// in its constructor.
RepositoryContext.ConnectionString = "Data Source=example.db";
using (var context = new RepositoryContext())
{
    context.CreateDatabase();
}
Singleton<IFeedRepository>.Instance = new FeedRepository();

RenneDor.Dornevik.BusinessObjects.Feed.AddFeed(1, "Alice", 0, new List<int> { 2, 3 }, 1, 1, "Alice wrote a post", DateTime.Now);
foreach (var feed in RenneDor.Dornevik.BusinessObjects.Feed.FindAllFeeds(2))
{
    Console.WriteLine($"feed {feed.ID} for user {feed.UserId} from {feed.FromUserTrueName}: {feed.Content}");
}
