/*
 * Holds one newswire entry for a given week; the importer numbers generatedID by list position,
 * and ToString joins week, source, title and body into one line.
 */
using System;

[Serializable]
public class NewsItem
{
    public int generatedID;
    public int week;
    public string source;
    public string title;
    public string body;

    public NewsItem(){
    }
    
    public NewsItem(int week, string source, string title, string body) {
        this.week = week;
        this.source = source;
        this.title = title;
        this.body = body;
    }

    public override string ToString() {
        return "NewsEvent(Week " + week + "): " + this.source + " - " + this.title + " - " + this.body;
    }
}
